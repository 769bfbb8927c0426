namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// An object that sets up the <see cref="FlashTrackBar"/> editing one of its properties.
	/// </summary>
	public interface IFlashTrackInfo
	{
		/// <summary>
		/// Sets the bar's range and display for the property named by context.
		/// </summary>
		void Configure(string context, FlashTrackBar bar);
	}
}
