namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The orientation in which a control lays out its parts.
	/// </summary>
	public enum DisplayOrientation
	{
		/// <summary>Horizontal when the control is at least as wide as it is tall, else vertical.</summary>
		Auto,
		/// <summary>Parts side by side.</summary>
		Horizontal,
		/// <summary>Parts stacked from the top.</summary>
		Vertical
	}
}
