using System;
using System.Drawing;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// The background of a control: a colour, an optional picture and a border.
	/// </summary>
	public class Background
	{
		#region Fields

		private BaseControl _control;
		private ImageWrapper _backPicture;
		private Color _backColor = SystemColors.Control;
		private Color _borderColor = Color.Black;
		private BevelTypeEnum _borderType = BevelTypeEnum.None;
		private int _borderWidth = 2;
		private RectangleF _outerRect, _innerRect;

		#endregion

		#region Constructor

		/// <summary>
		/// Makes the background of a control; a change of its picture repaints the control.
		/// </summary>
		public Background(BaseControl control)
		{
			_control = control;
			_backPicture = new ImageWrapper(control);
			_backPicture.Updated += new EventHandler(OnPictureUpdated);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The colour that fills the background.
		/// </summary>
		public Color BackColor
		{
			get {return _backColor;}
			set {_backColor = value; _control.StaticUpdate();}
		}

		/// <summary>
		/// The image drawn over the background.
		/// </summary>
		public ImageWrapper BackPicture
		{
			get {return _backPicture;}
		}

		/// <summary>
		/// The outline drawn around the background.
		/// </summary>
		public BevelTypeEnum BorderType
		{
			get {return _borderType;}
			set {_borderType = value; _control.StaticUpdate();}
		}

		/// <summary>
		/// The width of the outline.
		/// </summary>
		public int BorderWidth
		{
			get {return _borderWidth;}
			set {_borderWidth = value; _control.StaticUpdate();}
		}

		/// <summary>
		/// The colour of a Solid outline.
		/// </summary>
		public Color BorderColor
		{
			get {return _borderColor;}
			set {_borderColor = value; _control.StaticUpdate();}
		}

		/// <summary>
		/// The whole background, as of the last paint.
		/// </summary>
		public RectangleF OuterRect
		{
			get {return _outerRect;}
		}

		/// <summary>
		/// The background inside the outline, as of the last paint.
		/// </summary>
		public RectangleF InnerRect
		{
			get {return _innerRect;}
		}

		#endregion

		#region Paint Routines

		/// <summary>
		/// Lays out the rectangles for the size of bounds and paints colour, picture and outline.
		/// </summary>
		public void OnPaint(Graphics g, Rectangle bounds)
		{
			_outerRect = new RectangleF(0, 0, bounds.Width, bounds.Height);
			_innerRect = _outerRect;
			if(_borderType != BevelTypeEnum.None)
				_innerRect.Inflate(-_borderWidth, -_borderWidth);

			using(SolidBrush brush = new SolidBrush(_backColor))
				g.FillRectangle(brush, _outerRect);
			Image image = _backPicture.GetImage();
			if(image != null)
				g.DrawImage(image, _outerRect);
			if(_borderType == BevelTypeEnum.Solid)
			{
				using(Pen pen = new Pen(_borderColor, _borderWidth))
					g.DrawRectangle(pen, _borderWidth / 2f, _borderWidth / 2f, bounds.Width - _borderWidth, bounds.Height - _borderWidth);
			}
		}

		private void OnPictureUpdated(object sender, EventArgs e)
		{
			_control.StaticUpdate();
		}

		#endregion
	}
}
