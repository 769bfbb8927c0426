using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A named image of an <see cref="ImageCollection"/>.
	/// </summary>
	public class ImageObject : IBaseObject
	{
		private ImageCollection _owner;
		private string _name;
		private Image _image;

		internal ImageObject(ImageCollection owner, string name, Image image)
		{
			_owner = owner;
			_name = name;
			_image = image;
		}

		/// <summary>
		/// The name the controls use for the image.
		/// </summary>
		public string Name
		{
			get {return _name;}
			set {_name = value;}
		}

		/// <summary>
		/// The image.
		/// </summary>
		public Image Image
		{
			get {return _image;}
			set {_image = value;}
		}

		string IBaseObject.GetName()
		{
			return _name;
		}

		IBaseControl IBaseObject.GetBaseControl()
		{
			return null;
		}

		TreeNode IBaseObject.GetTreeNode()
		{
			return null;
		}

		void IBaseObject.TreeRemove()
		{
			_owner._list.Remove(this);
		}

		void IBaseObject.OnPaint(Graphics g)
		{
			if(_image != null)
				g.DrawImage(_image, 0, 0);
		}
	}
}
