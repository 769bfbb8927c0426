using System;
using System.ComponentModel;
using System.Drawing;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Names an image of the owning control's <see cref="ImageCollection"/>.
	/// </summary>
	public class ImageWrapper
	{
		internal IBaseControl _control;
		private string _index = "[none]";

		/// <summary>
		/// Raised when Index changes.
		/// </summary>
		public event EventHandler Updated;

		/// <summary>
		/// Names no image of the control yet.
		/// </summary>
		public ImageWrapper(IBaseControl control)
		{
			_control = control;
		}

		/// <summary>
		/// The name of the image; "[none]" for none.
		/// </summary>
		[DefaultValue("[none]"), Description("The name of the image.")]
		public string Index
		{
			get {return _index;}
			set
			{
				if(_index == value)
					return;
				_index = value;
				if(Updated != null)
					Updated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The named image of the control's Images, else null.
		/// </summary>
		public Image GetImage()
		{
			IUsesImages owner = _control as IUsesImages;
			if(owner == null || owner.Images == null)
				return null;
			return owner.Images[_index];
		}
	}
}
