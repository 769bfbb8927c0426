namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A control that takes its images from an <see cref="ImageCollection"/>.
	/// </summary>
	public interface IUsesImages
	{
		/// <summary>
		/// The images of the control, or null.
		/// </summary>
		ImageCollection Images { get; }
	}
}
