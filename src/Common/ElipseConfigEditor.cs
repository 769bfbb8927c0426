using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Opens the configuration dialog of the control being edited.
	/// </summary>
	public class ElipseConfigEditor : UITypeEditor
	{
		/// <summary>
		/// A modal dialog.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Shows the dialog, filled by the control, and returns the value.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			BaseControl control = context == null ? null : context.Instance as BaseControl;
			IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(control != null && edSvc != null)
			{
				using(UIConfigDialog dlg = new UIConfigDialog())
				{
					control.Configure(dlg);
					edSvc.ShowDialog(dlg);
				}
			}
			return value;
		}
	}
}
