using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The list of a drop-down editor; a click or Enter on an item closes the drop-down.
	/// </summary>
	public class ListBoxEditorCtrl : ListBox
	{
		/// <summary>
		/// The editor service showing the list.
		/// </summary>
		public IWindowsFormsEditorService edSvc = null;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if(edSvc != null)
				edSvc.CloseDropDown();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(e.KeyCode == Keys.Enter && edSvc != null)
				edSvc.CloseDropDown();
		}
	}
}
