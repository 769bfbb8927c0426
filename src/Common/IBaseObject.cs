using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// An object of a control's collection.
	/// </summary>
	public interface IBaseObject
	{
		/// <summary>
		/// The object's name.
		/// </summary>
		string GetName();

		/// <summary>
		/// The control that owns the object.
		/// </summary>
		IBaseControl GetBaseControl();

		/// <summary>
		/// The object's node while the configuration dialog shows it.
		/// </summary>
		TreeNode GetTreeNode();

		/// <summary>
		/// Removes the object from its collection.
		/// </summary>
		void TreeRemove();

		/// <summary>
		/// Paints the object.
		/// </summary>
		void OnPaint(Graphics g);
	}
}
