namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The area that the unit square of the dynamic layer covers.
	/// </summary>
	public enum BackgroundScale
	{
		/// <summary>The whole control.</summary>
		Entire
	}
}
