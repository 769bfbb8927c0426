/*
 * Implements a row of lamps as a Windows Forms control, with a designer that hides unused
 * inherited properties and a code serializer that writes its collections out as method calls.
 * Value holds the state: in Raw mode it is how many lamps are lit, from 0 to the lamp count, and
 * in Binary mode each bit lights one lamp. Painting is split in two. The static pass resolves the
 * orientation and draws the background, and the dynamic pass has the segment collection draw the
 * lamps. Mouse and keyboard input change Value only when MouseControl or KeyboardControl is on.
 * The mouse paths use the orientation that the last static paint worked out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.CodeDom;
using System.Windows.Forms;

using GALDALOR.Instruments.Common;

namespace GALDALOR.Instruments.LED
{
	[Serializable, ToolboxBitmap(typeof(LED)), LicenseProvider(typeof(BaseLicenseProvider)), Designer(typeof(LEDDesigner))]
	[DefaultProperty("Value"), DefaultEvent("Change"), DesignerSerializer(typeof(LEDSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	public class LED : BaseControl, IFlashTrackInfo, IUsesImages, ISupportInitialize
	{
		/// <summary>
		/// The orientation actually used for layout and hit testing. It is worked out from
		/// _orientation on every static paint, so it is only meaningful after a first paint.
		/// </summary>
		internal DisplayOrientation _currentOrientation;

		/// <summary>
		/// The orientation the user asked for. Auto lets the control's shape decide on each static
		/// paint.
		/// </summary>
		internal DisplayOrientation _orientation = DisplayOrientation.Auto;

		private bool _keyboardControl = false;
		private bool _mouseControl = false;
		/// <summary>
		/// Makes the first static paint fill in a default style and lamp when the collections are
		/// still empty.
		/// </summary>
		private bool _firstPass = true;

		private int _value = 0;
		/// <summary>
		/// The PageUp and PageDown step. The arrow keys and the mouse wheel use _smallStep.
		/// </summary>
		private int _largeStep = 2;
		private int _smallStep = 1;
		private int _spacing = 2;

		private LEDResizeType _resizeType = LEDResizeType.AutoReSize;

		private ImageCollection _images = null;
		private SegmentCollection _LEDs = null;
		private LEDStyleCollection _LEDStyles = null;

		private LEDMode _mode = LEDMode.Raw;
		private DisplayDirection _direction = DisplayDirection.Normal;

		public LED() : base(BackgroundScale.Entire)
		{
			_LEDStyles = new LEDStyleCollection(this);
			_LEDs = new SegmentCollection(this);

			this.RefreshRate = 30;
		}

		public override System.Type GetBaseControlType()
		{
			return typeof(LED);
		}

		protected override void WriteXML(XMLPersist info)
		{
			info.AddValue("LEDs", _LEDs);
			info.AddValue("Styles", _LEDStyles);

			info.AddValue("Value", _value, 0);
		}

		/// <summary>
		/// Clears the lamp list before loading so that reading replaces the lamps rather than
		/// adding to them.
		/// </summary>
		protected override void ReadXML(XMLPersist info)
		{
			((System.Collections.IList)_LEDs).Clear();
			info.GetValue("LEDs", _LEDs);
			info.GetValue("Styles", _LEDStyles);

			info.GetValue("Value", ref _value, 0);
		}

		[Category("Action"), Description("Occurs every time the mouse button is released when using the mouse to alter the value of the control.")]
		public event EventHandler Change;

		internal void FireChange(EventArgs e)
		{
			if(Change != null)
				Change(this, e);
		}

		[Description("The resizing option."), DefaultValue(LEDResizeType.AutoReSize)]
		public LEDResizeType ResizeType
		{
			get {return _resizeType;}
			set 
			{
				_resizeType = value;
			}
		}

		[Description("The LED Style collection."), Category("Collections")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Editor(typeof(ElipseConfigEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public LEDStyleCollection Styles
		{
			get {return _LEDStyles;}
		}

		[Category("Collections")]
		[Description("The LED Collection.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Editor(typeof(ElipseConfigEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public SegmentCollection LEDs
		{
			get {return _LEDs;}
		}

		[Category("Appearance"), DefaultValue(DisplayOrientation.Auto)]
		[Description("The Orientation used to display the control.")]
		public DisplayOrientation Orientation
		{
			get {return _orientation;}
			set {_orientation = value; StaticUpdate();}
		}
		[Category("Collections"), DefaultValue(null), Description("The Image Collection component associated with the control.")]
		public ImageCollection Images
		{
			get {return _images;}
			set {_images = value; StaticUpdate();}
		}

		[Category("Behavior"), DefaultValue(false), Description("Enables value changes with keyboard input.")]
		public bool KeyboardControl
		{
			get {return _keyboardControl;}
			set {_keyboardControl = value;}
		}

		[Category("Behavior"), DefaultValue(false), Description("Enables value changes with mouse input.")]
		public bool MouseControl
		{
			get {return _mouseControl;}
			set {_mouseControl = value;}
		}

		[Category("Behavior"), DefaultValue(LEDMode.Raw), Description("The mode used to display numeric values.")]
		public LEDMode Mode
		{
			get {return _mode;}
			set {_mode = value; StaticUpdate();}
		}

		[Category("Appearance"), DefaultValue(DisplayDirection.Normal)]
		[Description("The fill direction of the control.")]
		public DisplayDirection Direction
		{
			get {return _direction;}
			set {_direction = value; StaticUpdate();}
		}

		[Category("Appearance"), DefaultValue(0), Description("The Value of the control."), Bindable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(FlashTrackBarValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int Value
		{
			get {return _value;}
			// Negative values become 0. The upper limit is skipped during initialization, so a
			// value that is loaded before the lamp count is set is not cut down to the old count.
			set 
			{
				int old = _value;
				_value = value;

				if(_value < 0)
					_value = 0;	// for positive only numbers
				else if(!this.IsInitializing())
				{
					if(_mode == LEDMode.Binary)
					{
						// Binary mode caps the value at all lamps lit, (1 << n) - 1, so with 4 lamps
						// the limit is 15. A long keeps 32 lamps from overflowing.
						long max = (1L << _LEDs.Count) - 1;

						if(_value > max)
							_value = (int)max;
					}
					else
					{
						// Raw mode caps the value at the lamp count, so with 4 lamps a value of 9
						// becomes 4.
						if(_value > _LEDs.Count)
							_value = _LEDs.Count;
					}
				}

				// Change fires only when the value really changes.
				if(old != _value)
					this.FireChange(new EventArgs());
				// Repaints on every set, even when the clamped value did not change.
				this.DynamicUpdate();
			}
		}

		[Description("The number of the LEDs"), DefaultValue(1), Category("Appearance")]
		public int NumLeds
		{
			get {return _LEDs.Count;}
			// Changing the count needs a static update because lamp layout and sizes depend on it.
			set {_LEDs.Count = value;this.StaticUpdate();}
		}

		[Description("The background color."), Category("Appearance"), DefaultValue(typeof(Color), "Control")]
		public Color BackColor
		{
			get {return _background.BackColor;}
			set {_background.BackColor = value;}
		}

		[Description("The image object used to render the background of the control."), Category("Appearance"), Editor(typeof(GALDALOR.Instruments.Common.IconDropDownParent), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageWrapper BackPicture
		{
			get {return _background.BackPicture;}
		}

		[Description("The line style used to render the outline of this object."), Category("Appearance"), DefaultValue(BevelTypeEnum.None)]
		public BevelTypeEnum BorderType
		{
			get {return _background.BorderType;}
			set {_background.BorderType = value;}
		}

		[Description("The line width used to render the outline of this object."), Category("Appearance"), DefaultValue(2)]
		public int BorderWidth
		{
			get {return _background.BorderWidth;}
			set 
			{
				_background.BorderWidth = value; 
			}
		}

		[Description("The color of the outline of this object when BorderType is set to Solid."), Category("Appearance"), DefaultValue(typeof(Color), "Black")]
		public Color BorderColor
		{
			get {return _background.BorderColor;}
			set 
			{
				_background.BorderColor = value; 
			}
		}

		[Description("The spacing between LEDs"), DefaultValue(2), Category("Appearance")]
		public int Spacing
		{
			get {return _spacing;}
			set {_spacing = value; this.StaticUpdate();}
		}
		
		/// <summary>
		/// Grows the control by one lamp step along the current orientation, widening it when
		/// horizontal and heightening it otherwise. It does nothing unless the resize type is
		/// AutoReSize and at least one lamp exists.
		/// </summary>
		internal void ResizeAdd()
		{
			if(_resizeType == LEDResizeType.AutoReSize && _LEDs.Count > 0)
			{
				int width = this.Size.Width;
				int height = this.Size.Height;

				if(_currentOrientation == DisplayOrientation.Horizontal)
				{
					width += _LEDs.StepValue;
				}
				else
				{
					height += _LEDs.StepValue;
				}

				this.Size = new Size(width, height);
			}
		}


		protected override void OnPaintStatic(System.Drawing.Graphics g)
		{
			// Runs once: it makes sure at least one style and one lamp exist before anything is
			// drawn.
			if(_firstPass)
			{
				_firstPass = false;

				if(_LEDStyles.Count == 0)
					_LEDStyles.Create();

				if(_LEDs.Count == 0)
					_LEDs.Create();
			}

			if(_orientation == DisplayOrientation.Auto)
			{
				// A square control counts as horizontal because the test is width at least height.
				if(this.Width >= this.Height)
					_currentOrientation = DisplayOrientation.Horizontal;
				else
					_currentOrientation = DisplayOrientation.Vertical;
			}
			else
			{
				_currentOrientation = _orientation;
			}

			// The background is drawn before the smoothing mode is set, so the mode only affects
			// drawing done after it.
			_background.OnPaint(g, this.Bounds);

			if(_antiAlias)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
			}
			else
			{
				g.SmoothingMode = SmoothingMode.Default;
			}
		}

		protected override void OnPaintDynamic(System.Drawing.Graphics g)
		{
			// The segment collection draws every lamp from the current value.
			_LEDs.OnPaintLEDs(g);
		}

		/// <summary>
		/// Sets up the design-time track bar. The bar runs 0 to 10 unless the context is Value. For
		/// Value in Raw mode the bar runs to the lamp count. In Binary mode with fewer than 8 lamps
		/// it runs to all bits set, so 3 lamps give 0 to 7.
		/// </summary>
		void IFlashTrackInfo.Configure(string context, FlashTrackBar bar)
		{
			bar.Min = 0;
			bar.Max = 10;
			bar.ShowGradient = true;
			bar.ShowPercentage = false;
			bar.ShowValue = true;
			
			if(context == "Value")
			{
				bar.Min = 0;

				if(_mode == LEDMode.Raw)
				{
					bar.Max = this.NumLeds;
				}
				else
				{
					if(this.NumLeds < 8)
					{
						bar.Max = Math.Pow(2, this.NumLeds) - 1;
					}
					else
					{
						bar.Max = 128;
					}
				}		
			}
		}

		protected override void ConfigureDialog(UIConfigDialog dlg)
		{
			dlg.AddObject(this, "Control");
			dlg.AddObject(_LEDStyles);
			dlg.AddObject(_LEDs);

			if(_images != null)
			{
				dlg.AddObject(_images);
			}

			// Adds the control, its styles, its lamps and any image collection to the
			// configuration dialog, then leaves nothing selected.
			dlg.SetSelectedObject(null);
		}

		protected override void InitializeComponent()
		{
			this.Name = "LED";
			this.Size = new System.Drawing.Size(16,16);
		}

		/// <summary>
		/// In Binary mode this lights the lamp found by name by setting its bit through Value, so
		/// the usual clamping and Change event apply. A name with no match leaves the value alone.
		/// </summary>
		internal bool SetLEDState(string name)
		{
			if(this.Mode == LEDMode.Binary)
			{
				int index = _LEDs.GetIndex(name);

				if(index >= 0)
				{
					this.Value |= 1 << index;
				}
			}

			return false;
		}


		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// A positive wheel delta steps up. Any other delta, zero included, steps down, and the
			// Value setter keeps the result in range.
			if(_mouseControl)
			{
				if(e.Delta > 0)
				{
					this.Value += _smallStep;
				}
				else
				{
 					this.Value -= _smallStep;
				}
			}

			base.OnMouseWheel (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The base handler runs first, whether or not keyboard control is on.
			base.OnKeyDown (e);

			if(_keyboardControl)
			{
				switch(e.KeyCode)
				{
					case(Keys.Home):
						this.Value = 0;
						break;
					case(Keys.End):
						if(_mode == LEDMode.Raw)
						{
							// In Raw mode End lights all lamps, so with 6 lamps the value becomes
							// 6.
							this.Value = _LEDs.Count;
						}
						else
						{
							// In Binary mode End lights every lamp: the setter caps the value at all
							// bits, 15 with 4 lamps.
							this.Value = int.MaxValue;
						}
						break;
					// Left and Down both step down, and Right and Up both step up, so either
					// orientation works with either key pair.
					case(Keys.Left):
						this.Value -= _smallStep;
						break;
					case(Keys.Right):
						this.Value += _smallStep;
						break;
					case(Keys.Down):
						this.Value -= _smallStep;
						break;
					case(Keys.Up):
						this.Value += _smallStep;
						break;
					case(Keys.PageDown):
						this.Value -= _largeStep;
						break;
					case(Keys.PageUp):
						this.Value += _largeStep;
						break;

				}
			}
		}

		protected override bool IsInputKey(Keys key)
		{
			if(_keyboardControl)
			{
				// Claims the arrow keys as input so that they reach OnKeyDown instead of being
				// used for focus movement. This only happens while keyboard control is on.
				switch(key)
				{
					case Keys.Left:
					case Keys.Right:
					case Keys.Up:
					case Keys.Down:
						return true;
				}
			}

			return base.IsInputKey (key);
		}

		/// <summary>
		/// Maps a point to a one-based lamp number along the current orientation. The position is
		/// taken as a fraction of the inner rectangle. Below the start it gives 0, past the end it
		/// gives the lamp count, and Reverse swaps those two ends. Inside the rectangle the
		/// fraction is divided by the lamp's share of the length and 1 is added. Reverse then
		/// mirrors the number, so with 5 lamps lamp 2 becomes 4.
		/// </summary>
		private int MouseOverLED(int x, int y)
		{
			float pos = 0;
			float shapeSize = 0;

			if(_currentOrientation == DisplayOrientation.Vertical)
			{
				pos = y/_background.InnerRect.Height;
				shapeSize = _LEDs.ShapeHeight;
			}
			else
			{
				pos = x/_background.InnerRect.Width;
				shapeSize = _LEDs.ShapeWidth;
			}
			
			int led;

			if(pos < 0)
			{
				if(_direction == DisplayDirection.Reverse)
				{
					led = _LEDs.Count;
				}
				else
				{
					led = 0;
				}
			}
			else if(pos > 1)
			{
				if(_direction == DisplayDirection.Reverse)
				{
					led = 0;
				}
				else
				{
					led = _LEDs.Count;
				}
			}
			else
			{
				led = (int)(pos/shapeSize) + 1;

				if(_direction == DisplayDirection.Reverse)
				{
					led = _LEDs.Count - led + 1;
				}
			}

			return led;
		}

		private void OnLButtonDown(int mouseX, int mouseY)
		{
			int led = MouseOverLED(mouseX, mouseY);

			int old = _value;

			// In Raw mode a press lights every lamp up to and including the one under the cursor.
			if(_mode == LEDMode.Raw)
			{
				_value = led;
			}
			else
			{
				// The lamp number is one-based, so lamp 1 toggles bit 0. A press before the start
				// gives 0, which names no lamp and toggles nothing.
				int bit = led > 0 ? 1 << (led - 1) : 0;

				// Toggles the lamp's bit: a lit lamp goes off and an unlit lamp comes on.
				if((_value & bit) == bit)
					_value ^= bit;
				else if((_value & bit) != bit)
					_value |= bit;
			}

			// These mouse paths write _value directly and so skip the setter's clamping. They
			// repaint and raise Change only when the value moved.
			if(old != _value)
			{
				this.DynamicUpdate();
				this.FireChange(new EventArgs());
			}
		}


		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if(_mouseControl)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.OnLButtonDown(e.X, e.Y);
					// Captures the mouse so that a drag keeps sending moves even after the cursor
					// leaves the control. OnMouseMove only acts while the capture holds.
					this.Capture = true;
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// Any button release ends the capture that a left press started.
			if(this.Capture)
			{
				this.Capture = false;
			}

			base.OnMouseUp (e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if(_mouseControl && this.Capture)
			{
				if(e.Button == MouseButtons.Left)
				{
					this.OnMouseMoveLButton(e.X, e.Y);
				}
			}

			base.OnMouseMove(e);
		}

		private void OnMouseMoveLButton(int mouseX, int mouseY)
		{
			// Dragging only changes the value in Raw mode. In Binary mode each lamp toggles on a
			// press alone.
			if(_mode == LEDMode.Raw)
			{
				int led = MouseOverLED(mouseX, mouseY);

				int old = _value;

				_value = led;

				if(old != _value)
				{
					this.DynamicUpdate();
					this.FireChange(new EventArgs());
				}
			}
		}

		void ISupportInitialize.BeginInit()
		{
			this.BeginInit();
		}

		/// <summary>
		/// After the base initialization ends, each style works out its image indexes. The control
		/// is then marked clean so that loading does not count as an edit.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			this.EndInit();

			foreach(LEDStyle ledstyle in this.Styles)
			{
				ledstyle.SetImageIndexes();
			}

			_dirty = false;
		}
	}

	/// <summary>
	/// Removes six inherited properties from the designer's property list after the base filtering
	/// runs.
	/// </summary>
	public class LEDDesigner : BaseDesigner
	{
		protected override void PostFilterProperties(System.Collections.IDictionary Properties)
		{
			base.PostFilterProperties(Properties);

			string[] array = new string[] {"Enabled", "BackgroundImage", "Text", 
											  "ForeColor", "RightToLeft", "Font"};

			foreach(string propname in array)
			{
				Properties.Remove(propname);
			}
		}
	}

	public class LEDSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
	{
		/// <summary>
		/// Deserialization is left entirely to the serializer registered for the control's base
		/// type.
		/// </summary>
		public override object Deserialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object codeDomObject)
		{
			System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer = 
				(System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer(typeof(LED).BaseType, 
				typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));

			return baseSerializer.Deserialize(manager, codeDomObject);
		}

		public override object Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object value)
		{
			System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer =
				(System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer(typeof(LED).BaseType, 
				typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));

			// The base type's serializer writes the ordinary properties first, and the control is
			// then marked clean.
			object codeObject = baseSerializer.Serialize(manager, value);

			((IBaseControl)value).SetDirty(false);

			// Styles and LEDs are hidden from normal serialization, so they are written here
			// instead. Extra statements are added only when the base result is a statement
			// collection and the control has a reference expression.
			if(codeObject is CodeStatementCollection)
			{
				CodeStatementCollection statements = (CodeStatementCollection)codeObject;

				CodeExpression targetObject = base.SerializeToReferenceExpression(manager, value);

				if(targetObject != null)
				{
					LED led = (LED)value;

					// Writes one Styles.Create call for each style. It passes the style's name, on
					// and off images, on and off colors, and shape style, in that order.
					for(int i = 0; i < led.Styles.Count; i++)
					{
						LEDStyle style = led.Styles[i];

						CodePropertyReferenceExpression propRef = new CodePropertyReferenceExpression(targetObject, "Styles");
						CodeMethodInvokeExpression invoke = new CodeMethodInvokeExpression(propRef, "Create");
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.GetName()));
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.OnImage));
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.OffImage));	
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.OnColor));	
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.OffColor));	
						invoke.Parameters.Add(base.SerializeToExpression(manager, style.ShapeStyle));
						
						statements.Add(invoke);
					}

					// Writes one LEDs.UpdateItem call for each lamp, giving its index and style
					// ID. These calls follow the style calls, so when the code runs the styles are
					// created first.
					if(led.LEDs.Count > 0)
					{
						for(int i = 0; i < led.LEDs.Count; i++)
						{
							Segment segment = led.LEDs[i];

							CodePropertyReferenceExpression propRef = new CodePropertyReferenceExpression(targetObject, "LEDs");
							CodeMethodInvokeExpression invoke = new CodeMethodInvokeExpression(propRef, "UpdateItem");
							invoke.Parameters.Add(base.SerializeToExpression(manager, i));	
							invoke.Parameters.Add(base.SerializeToExpression(manager, segment.StyleID));	
							statements.Add(invoke);
						}
					}
				}
			}

			return codeObject;
		}
	}
}
