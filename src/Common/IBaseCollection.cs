namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A collection of a control's objects.
	/// </summary>
	public interface IBaseCollection
	{
		/// <summary>
		/// Finds a member by its int index, its name or itself; throws ArgumentException on a miss.
		/// </summary>
		object Find(object index);
	}
}
