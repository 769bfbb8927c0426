using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Drops down "[none]" and the control's image names for an <see cref="ImageWrapper"/>.
	/// </summary>
	public class IconDropDownParent : UITypeEditor
	{
		/// <summary>
		/// A drop-down list.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Sets the wrapper's Index to the picked name.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ImageWrapper wrapper = value as ImageWrapper;
			IWindowsFormsEditorService edSvc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if(wrapper != null && edSvc != null)
			{
				ListBoxEditorCtrl edit = new ListBoxEditorCtrl();
				edit.edSvc = edSvc;
				edit.Items.Add("[none]");
				IUsesImages owner = wrapper._control as IUsesImages;
				if(owner != null && owner.Images != null)
				{
					foreach(ImageObject obj in owner.Images)
						edit.Items.Add(obj.Name);
				}
				edit.SelectedItem = wrapper.Index;
				edSvc.DropDownControl(edit);
				if(edit.SelectedItem != null)
					wrapper.Index = (string)edit.SelectedItem;
			}
			return value;
		}
	}
}
