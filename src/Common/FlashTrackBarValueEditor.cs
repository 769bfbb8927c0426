using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Drops down a <see cref="FlashTrackBar"/> that the edited object sets up.
	/// </summary>
	public class FlashTrackBarValueEditor : UITypeEditor
	{
		/// <summary>
		/// A drop-down bar.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Returns the bar's value as the property's type.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IFlashTrackInfo info = context == null ? null : context.Instance as IFlashTrackInfo;
			IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(info != null && edSvc != null)
			{
				FlashTrackBar bar = new FlashTrackBar();
				info.Configure(context.PropertyDescriptor.Name, bar);
				bar.Value = Convert.ToDouble(value);
				edSvc.DropDownControl(bar);
				value = Convert.ChangeType(Math.Round(bar.Value), context.PropertyDescriptor.PropertyType);
			}
			return value;
		}
	}
}
