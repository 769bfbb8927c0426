namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A control that owns collections of objects.
	/// </summary>
	public interface IBaseControl
	{
		/// <summary>
		/// True between BeginInit and EndInit.
		/// </summary>
		bool IsInitializing();

		/// <summary>
		/// Sets or clears the flag of changes not yet saved.
		/// </summary>
		void SetDirty(bool dirty);
	}
}
