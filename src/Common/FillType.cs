namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// How a shape is filled.
	/// </summary>
	public enum FillType
	{
		/// <summary>With its back colour.</summary>
		None,
		/// <summary>With its image.</summary>
		Picture
	}
}
