namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The outline drawn around a background.
	/// </summary>
	public enum BevelTypeEnum
	{
		/// <summary>No outline.</summary>
		None,
		/// <summary>A solid line of the border colour and width.</summary>
		Solid
	}
}
