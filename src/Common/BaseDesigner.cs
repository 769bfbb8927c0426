using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The forms designer of the instrument controls.
	/// </summary>
	public class BaseDesigner : ControlDesigner
	{
	}
}
