using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// A filled outline, painted with its back colour or its picture.
	/// </summary>
	public class Shape : BaseCollectionObject
	{
		#region Fields

		private PointF[] _points = new PointF[0];
		private Color _backColor = Color.Black;
		private FillType _fillType = FillType.None;
		private ImageWrapper _image;

		#endregion

		#region Constructor

		/// <summary>
		/// Makes an empty shape of the control.
		/// </summary>
		public Shape(IBaseControl basecontrol, BaseCollection collection)
		{
			Initialize(basecontrol, collection);
			_image = new ImageWrapper(basecontrol);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The colour that fills the shape.
		/// </summary>
		public Color BackColor
		{
			get {return _backColor;}
			set {_backColor = value;}
		}

		/// <summary>
		/// The image that fills the shape when FillType is Picture.
		/// </summary>
		public ImageWrapper Image
		{
			get {return _image;}
		}

		/// <summary>
		/// The name of the image; "[none]" for none.
		/// </summary>
		public string Picture
		{
			get {return _image.Index;}
			set {_image.Index = value;}
		}

		/// <summary>
		/// How the shape is filled.
		/// </summary>
		public FillType FillType
		{
			get {return _fillType;}
			set {_fillType = value;}
		}

		#endregion

		#region Outlines

		/// <summary>
		/// A rectangle.
		/// </summary>
		public void MakeRectangle(float x, float y, float width, float height)
		{
			_points = new PointF[] {new PointF(x, y), new PointF(x + width, y), new PointF(x + width, y + height), new PointF(x, y + height)};
		}

		/// <summary>
		/// An ellipse of centre cx, cy and radii rx, ry, as a polygon of the given number of segments.
		/// </summary>
		public void MakeCircle(float cx, float cy, float rx, float ry, int segments)
		{
			_points = new PointF[segments];
			for(int i = 0; i < segments; i++)
			{
				double angle = 2 * Math.PI * i / segments;
				_points[i] = new PointF(cx + rx * (float)Math.Cos(angle), cy + ry * (float)Math.Sin(angle));
			}
		}

		/// <summary>
		/// A diamond touching the middle of each side of a height x width box.
		/// </summary>
		public void MakeDiamond(float height, float width)
		{
			_points = new PointF[] {new PointF(width / 2, 0), new PointF(width, height / 2), new PointF(width / 2, height), new PointF(0, height / 2)};
		}

		/// <summary>
		/// An outline of x, y pairs in the unit square, scaled to width x height.
		/// </summary>
		public void SetScaledShape(float width, float height, float[] xy)
		{
			_points = new PointF[xy.Length / 2];
			for(int i = 0; i < _points.Length; i++)
				_points[i] = new PointF(xy[2 * i] * width, xy[2 * i + 1] * height);
		}

		#endregion

		#region Paint Routines

		/// <summary>
		/// Fills the outline with the picture when FillType is Picture and it resolves, else with BackColor.
		/// </summary>
		public override void OnPaint(Graphics g)
		{
			if(_points.Length < 3)
				return;
			System.Drawing.Image image = _fillType == FillType.Picture ? _image.GetImage() : null;
			if(image == null)
			{
				using(SolidBrush brush = new SolidBrush(_backColor))
					g.FillPolygon(brush, _points);
				return;
			}
			using(GraphicsPath path = new GraphicsPath())
			{
				path.AddPolygon(_points);
				GraphicsState state = g.Save();
				g.SetClip(path, CombineMode.Intersect);
				g.DrawImage(image, path.GetBounds());
				g.Restore(state);
			}
		}

		#endregion
	}
}
