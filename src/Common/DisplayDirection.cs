namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The direction in which a control fills; the second names are aliases of the first.
	/// </summary>
	public enum DisplayDirection
	{
		/// <summary>From the start edge.</summary>
		Normal,
		/// <summary>From the far edge.</summary>
		Reverse,
		/// <summary>Alias of Normal.</summary>
		LeftToRight = Normal,
		/// <summary>Alias of Reverse.</summary>
		RightToLeft = Reverse
	}
}
