using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A component holding named images for the controls that use them.
	/// </summary>
	public class ImageCollection : Component, IEnumerable
	{
		internal ArrayList _list = new ArrayList();

		/// <summary>
		/// Adds an image under a name.
		/// </summary>
		public ImageObject Create(string name, Image image)
		{
			ImageObject obj = new ImageObject(this, name, image);
			_list.Add(obj);
			return obj;
		}

		/// <summary>
		/// The image of that name, or null.
		/// </summary>
		public Image this[string name]
		{
			get
			{
				foreach(ImageObject obj in _list)
				{
					if(obj.Name == name)
						return obj.Image;
				}
				return null;
			}
		}

		/// <summary>
		/// Enumerates the <see cref="ImageObject"/>s.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
