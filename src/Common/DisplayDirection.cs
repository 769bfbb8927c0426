namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The direction in which a control fills.
	/// </summary>
	public enum DisplayDirection
	{
		/// <summary>From the start edge.</summary>
		Normal,
		/// <summary>From the far edge.</summary>
		Reverse
	}
}
