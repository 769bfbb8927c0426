using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;

namespace GALDALOR.Instruments.LED
{
	/// <summary>
	///  The LEDStyle class holds the visual definition of an LED that is used by the <see cref="Segment"/> class.
	/// </summary>
	public class LEDStyle: BaseCollectionObject, IDisposable
	{
		#region Represents the LEDStyle object 
		/// <summary>
		/// Parameterless constructor only sets the name; the shapes stay null until Initialize
		/// runs, which Add does for pasted or deserialized styles.
		/// </summary>
		internal LEDStyle()
		{
			PutName("Style1");
		}
		#endregion

		#region Fields

		internal Shape _shape = null, _activeshape = null;
		private float _lastWidth = 0, _lastHeight = 0;
		private float[] _customShape = new float[]{0,0,0.5f,1,1,0};
		private bool _shapeChange = true;
		private bool _connected = false;
		private string _onImage = "", _offImage = "";
		private LEDShapeStyle _styleLEDShape = LEDShapeStyle.Circle;

		#endregion

		#region Internal Methods

		internal LEDStyle(IBaseControl basecontrol, LEDStyleCollection collection)
		{
			Initialize(basecontrol, collection);
		}

		/// <summary>
		/// Both shapes are rebuilt here, so calling Initialize again drops any colours or pictures
		/// set before it and restores the Red / DarkRed defaults.
		/// </summary>
		internal void Initialize(IBaseControl basecontrol, LEDStyleCollection collection)
		{
			base.Initialize(basecontrol, collection);
			this.Name = "Style1";
			_shape = new Shape(basecontrol, collection);
			_activeshape = new Shape(basecontrol, collection);
			_activeshape.BackColor = Color.Red;
			_shape.BackColor = Color.DarkRed;

			// The image-changed handler keeps FillType in step with whether a picture actually
			// resolved, on both the on and off shapes.
			_activeshape.Image.Updated += new EventHandler(OnImageChanged);
			_shape.Image.Updated += new EventHandler(OnImageChanged);

			// Marks the handlers as attached so Dispose unhooks them once only and skips styles
			// that were never initialized.
			_connected = true;
		}

		void IDisposable.Dispose()
		{
			if (_connected)
			{
				_activeshape.Image.Updated -= new EventHandler(OnImageChanged);
				_shape.Image.Updated -= new EventHandler(OnImageChanged);
				_connected = false;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// This function writes the contents of the objects to <see cref="XMLPersist"/>.
		/// </summary>
		/// <param name="info">Reference to an <see cref="XMLPersist"/> object.</param>
		protected override void WriteXML(XMLPersist info)
		{
			info.AddValue("OnColor", _activeshape.BackColor, System.Drawing.Color.Red);
			// The off-colour default written here is Maroon while Initialize and the DefaultValue
			// attribute use DarkRed, so a DarkRed off colour is always written out.
			info.AddValue("OffColor", _shape.BackColor, System.Drawing.Color.Maroon);
			info.AddValue("ShapeStyle", _styleLEDShape, LEDShapeStyle.Circle);
			info.AddValue("OffImage", _shape.Picture, "[none]");
			info.AddValue("OnImage", _activeshape.Picture, "[none]");
			
			base.WriteXML(info);
		}

		/// <summary>
		/// This function reads the contents of the objects from <see cref="XMLPersist"/>.
		/// </summary>
		/// <param name="info">Reference to an <see cref="XMLPersist"/> object.</param>
		protected override void ReadXML(XMLPersist info)
		{
			// Images are read before colours; the picture setters go straight to the shapes here,
			// bypassing the OnImage/OffImage deferral used while the control is initializing.
			string strValue = "[none]";
			info.GetValue("OffImage", ref strValue, "[none]");
			_shape.Picture = strValue;
			strValue = "[none]";
			info.GetValue("OnImage", ref strValue, "[none]");
			_activeshape.Picture = strValue;
			System.Drawing.Color clr = System.Drawing.Color.Red;
			info.GetValue("OnColor", ref clr, System.Drawing.Color.Red);
			_activeshape.BackColor = clr;
			clr = System.Drawing.Color.Maroon;
			info.GetValue("OffColor", ref clr, System.Drawing.Color.Maroon);
			_shape.BackColor = clr;
			ShapeStyle = (LEDShapeStyle)info.GetValue("ShapeStyle", _styleLEDShape, LEDShapeStyle.Circle);
			base.ReadXML(info);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Defines the color of the LED when it is on.
		/// </summary>
		[Description("The 'ON' color of the LED segment."), Category("Appearance"), DefaultValue(typeof(Color), "Red")]
		public Color OnColor
		{
			get { return _activeshape.BackColor; }
			set
			{
				_activeshape.BackColor = value;
				StaticUpdate();
			}
		}

		/// <summary>
		/// Defines the color of the LED when it is off.
		/// </summary>
		[Description("The 'OFF' color of the LED segment."), Category("Appearance"), DefaultValue(typeof(Color), "DarkRed")]
		public Color OffColor
		{
			get { return _shape.BackColor;}
			set
			{
				_shape.BackColor = value;
				StaticUpdate();
			}
		}

		/// <summary>
		/// Re-applies the names stored while the control was initializing, once images can be
		/// resolved, then sets FillType from whether each image was found.
		/// </summary>
		internal void SetImageIndexes()
		{
			this.OnImage = _onImage;
			this.OffImage = _offImage;
			if (_shape.Image.GetImage() != null) _shape.FillType = FillType.Picture;
			else _shape.FillType = FillType.None;
			if (_activeshape.Image.GetImage() != null) _activeshape.FillType = FillType.Picture;
			else _activeshape.FillType = FillType.None;
		}

		/// <summary>
		/// Identifies the image that is displayed when the LED is on.
		/// </summary>
		[Description("The index to the 'ON' image of the LED segment."), Category("Appearance"), DefaultValue("[none]")]
			[Editor(typeof(IconDropDownStyle), typeof(System.Drawing.Design.UITypeEditor))]
		public string OnImage
		{
			get
			{
				return _activeshape.Picture;
			}
			set
			{
				_onImage = value;
				// While the control is initializing the name is only remembered; SetImageIndexes
				// applies it later, so the getter may return the old picture until then.
				if (!_control.IsInitializing()) _activeshape.Picture = value;
			}
		}
		
		/// <summary>
		/// Identifies the image that is displayed when the LED is off.
		/// </summary>
		[Description("The index to the 'OFF' image of the LED segment."), Category("Appearance"), DefaultValue("[none]")]
		[Editor(typeof(IconDropDownStyle), typeof(System.Drawing.Design.UITypeEditor))]
		public string OffImage
		{
			get
			{
				return _shape.Picture;
			}
			set
			{
				_offImage = value;
				if (!_control.IsInitializing()) _shape.Picture = value;
			}
		}

		/// <summary>
		/// Identifies the shape that is used when rendering LEDs of this style.
		/// </summary>
		[Description("The shape used when rendering LEDs of this style."), Category("Appearance"), DefaultValue(LEDShapeStyle.Circle)]
		public LEDShapeStyle ShapeStyle
		{
			get {return _styleLEDShape;}
			set 
			{
				_styleLEDShape = value;
				// Forces OnPaintStyle to rebuild both shapes on the next paint even if the size
				// has not changed.
				_shapeChange = true;
				StaticUpdate();
			}
		}

		/// <summary>
		/// Allows the user to set a LED style to a custom shape.
		/// </summary>
		/// <param name="value">An array of floats that defines the shape.</param>
		[Description("Defines the custom shape of the LED when ShapeStyle is set to Custom.")]
		public void SetCustomShape(float[] value)
		{
			if (value != null)
			{
				_styleLEDShape = LEDShapeStyle.Custom;
				_customShape = value;
				_shapeChange = true;
				StaticUpdate();
			}
		}

		#endregion

		#region Paint Routines

		/// <summary>
		/// Shapes are rebuilt only when the style changed or the cell size differs from the last
		/// paint; otherwise the cached geometry is reused for every segment sharing this style.
		/// </summary>
		internal void OnPaintStyle(Graphics g, bool active, 
			float oWidth, float oHeight)
		{
			if (_shapeChange || oWidth != _lastWidth || oHeight != _lastHeight)
			{
				switch (_styleLEDShape)
				{
					case LEDShapeStyle.Rectangle:
						_activeshape.MakeRectangle(0,0,oWidth, oHeight);
						_shape.MakeRectangle(0,0,oWidth, oHeight);
						break;
					case LEDShapeStyle.Circle:
						// Centre is half the cell and radii are half of each side, so a 20 x 10
						// cell gives an ellipse at (10, 5) with radii 10 and 5.
						_activeshape.MakeCircle((oWidth / 2),(oHeight / 2), oWidth*0.5f, oHeight*0.5f, 30);
						_shape.MakeCircle((oWidth / 2),(oHeight / 2), oWidth*0.5f, oHeight*0.5f, 30);
						break;
					case LEDShapeStyle.Diamond:
						// Height is passed before width here, the reverse of the other shape
						// builders.
						_activeshape.MakeDiamond(oHeight,oWidth);
						_shape.MakeDiamond(oHeight,oWidth);
						break;
					case LEDShapeStyle.Custom:
						_activeshape.SetScaledShape(oWidth,oHeight,_customShape);
						_shape.SetScaledShape(oWidth,oHeight,_customShape);
						break;
				}
				_shapeChange = false;
				_lastWidth = oWidth;
				_lastHeight = oHeight;
			}

			// Only one of the two shapes is painted per call: the on shape when active, otherwise
			// the off shape.
			if (active) _activeshape.OnPaint(g);
			else _shape.OnPaint(g);
		}

		#endregion
	
		#region Event Handlers
		
		private void OnImageChanged(object sender, EventArgs e)
		{
			if (_shape.Image.GetImage() != null) _shape.FillType = FillType.Picture;
			else _shape.FillType = FillType.None;
			if (_activeshape.Image.GetImage() != null) _activeshape.FillType = FillType.Picture;
			else _activeshape.FillType = FillType.None;
			StaticUpdate();
		}
		#endregion
	}

	/// <summary>
	/// This class defines the style of window that displays the list box when you wish to change the ON or OFF images
	/// of any <see cref="Segment"/>. 
	/// You can use it when creating your customized editors.
	/// </summary>
	public class IconDropDownStyle : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// This function handles the behavior of the IconDropDownStyle control when it is 
		/// opened or closed for the onscreen presentation of the editor control.
		/// </summary>
		/// <param name="context"> A type descriptor context that can be used to gain additional context information. 
		/// The context object always gets passed in with a non-null value; however, it can return null to 
		/// all of its methods and properties.</param>
		/// <param name="provider">A service provider object that can be used to obtain editor services. 
		/// This parameter can be null. Given a service type, the GetService method returns an instance of the service, 
		/// or null if the service cannot be found.</param>
		/// <param name="value">An instance of the value being edited. 
		/// This is expected to be the same object that was returned when GetEditStyle was called. 
		/// null is a valid value.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(
			System.ComponentModel.ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			if((context != null) && (context.Instance != null) && (provider != null))
			{
				edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if((edSvc != null))
				{
					ListBoxEditorCtrl edit = new ListBoxEditorCtrl();
					edit.edSvc = edSvc;
					edit.Items.Add("[none]");
					// Entry 0 is always "[none]", so image N of the control's collection appears
					// at list position N + 1.
					_images = ((IUsesImages) ((IBaseObject) context.Instance).GetBaseControl()).Images;
					foreach(IBaseObject obj in _images)
						edit.Items.Add(((ImageObject)obj).Name);
					ImageWrapper wrapper = null;
					if (context.PropertyDescriptor.Name == "OnImage")
						wrapper = ((LEDStyle)context.Instance)._activeshape.Image;
					else
						wrapper = ((LEDStyle)context.Instance)._shape.Image;
					// The selection starts at 1 and advances past each non-matching image; a name
					// not in the collection selects "[none]".
					if (wrapper.Index == "[none]") edit.SelectedIndex = 0;
					else
					{
						string s = wrapper.Index;
						int index = 1;
						foreach(ImageObject obj in _images)
						{
							if (obj.Name == s) break;
							index ++;
						}
						edit.SelectedIndex = index < edit.Items.Count ? index : 0;
					}
					edSvc.DropDownControl(edit);
					// Position 0 or no selection both map back to "[none]" rather than an empty
					// string.
					if (edit.SelectedIndex <= 0) value = "[none]";
					else
						value = edit.Items[edit.SelectedIndex];
				}
			}
			return value;
		}

		/// <summary>
		/// This function defines what kind of editor is in use for the property.
		/// </summary>
		/// <param name="context">A type descriptor context that can be used to gain additional context information. 
		/// The context object always gets passed in with a non-null value; however, it can return null to 
		///  all of its methods and properties.</param>
		/// <returns>The UITypeEditorEditStyle value for the specified context.</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// This function specifies whether it supports custom painting of representations of its values.
		/// </summary>
		/// <param name="context">A type descriptor context that can be used to gain additional context information. 
		/// The context object always gets passed in with a non-null value; however, it can return null to 
		/// all of its methods and properties. </param>
		/// <returns>true if GetPaintValueSupported supports custom painting of representations of its values; otherwise, false.</returns>
		public override bool GetPaintValueSupported(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// This function allows you to define the way a image is painted in the IconDropDownStyle.
		/// </summary>
		/// <param name="e">A <see cref="PaintValueEventArgs"/> that indicates what to paint and where to paint it.</param>
		public override void PaintValue(
			System.Drawing.Design.PaintValueEventArgs e)
		{			
			// "[none]" and a missing instance paint nothing, leaving the preview box blank.
			if(e.Context.Instance == null || (string) e.Value == "[none]") return;
			_images = ((IUsesImages) ((LEDStyle) e.Context.Instance).GetBaseControl()).Images;
			Image img = _images[(string) e.Value];
			Rectangle r = e.Bounds;
			// The frame is drawn one pixel inside the bounds, but the image is drawn over the full
			// bounds.
			r.Inflate(-1,-1);
			Pen p = System.Drawing.SystemPens.WindowFrame;
			e.Graphics.DrawRectangle(p, r);
			if (img != null) e.Graphics.DrawImage(img, e.Bounds);
		}
		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
		private ImageCollection _images = null;
	}

	/// <summary>
	/// This class represents the container for storing the available <see cref="LEDStyle"/>s that can be used by 
	/// the <see cref="Segment">Segments</see>. This class defines the collection properties and methods that are required for the LEDStylesCollection implementation.
	/// </summary>
	public class LEDStyleCollection: BaseCollection
	{
		#region Configuration Routines

		internal LEDStyleCollection(IBaseControl basecontrol):base(basecontrol)
		{
			_name = "Styles";
			_rootChildName = "Style";
		}

		#endregion

		#region Helper functions
		
		private bool NameFound(string name)
		{
			bool found = false;
			foreach (LEDStyle obj in _list)
				if (obj.GetName() == name)
				{
					found = true;
					break;
				}
			return found;
		}

		/// <summary>
		/// Retrieves a unique name for the control.
		/// </summary>
		/// <param name="requestedName">Requested name.</param>
		/// <returns>a unique name for the control.</returns>
		internal string GetUniqueName(string requestedName)
		{
			// Names are case-sensitive; a free name is returned unchanged.
			if (!NameFound(requestedName)) return requestedName;

			const string numbers = "0123456789";
			string s = requestedName;
			// Trailing digits are stripped before numbering, so with "Style1" taken the search
			// starts again at "Style1" and gives "Style2" if that is free; with "Style" taken it
			// gives "Style1".
			s = s.TrimEnd(numbers.ToCharArray());
			string uniqueName;
			int i = 1;
			do
			{
				uniqueName = s + i.ToString();
				i++;
			}while (NameFound(uniqueName));
			return uniqueName;
		}

		#endregion

		/// <summary>
		/// Creates a new LEDStyle that is initialized with the specified parameters.
		/// </summary>
		/// <param name="name">Style name.</param>
		/// <param name="imageIndexOn">Image index to ON image.</param>
		/// <param name="imageIndexOff">Image index to OFF image.</param>
		/// <param name="onColor">ON color.</param>
		/// <param name="offColor">OFF color.</param>
		/// <param name="style">LED Shape.</param>
		/// <returns>An initialized <see cref="LEDStyle"/></returns>
		[Description("Creates a new LEDStyle that is initialized with the specified parameters.")]
		public LEDStyle Create(string name, string imageIndexOn, string imageIndexOff, Color onColor, 
			Color offColor,LEDShapeStyle style)
		{
			// An existing style with the same name is updated in place instead of adding a
			// duplicate.
			LEDStyle ledStyle = null;
			bool existing = false;
			foreach(LEDStyle item in _list)
			{
				if(item.GetName() == name) 
				{
					ledStyle = item;
					existing = true;
					break;
				}
			}
			if(!existing) 
			{
				ledStyle = new LEDStyle(_control, this);
				ledStyle.PutName(name);
			}
			ledStyle.OnImage = imageIndexOn;
			ledStyle.OffImage = imageIndexOff;
			ledStyle.OnColor = onColor;
			ledStyle.OffColor = offColor;
			ledStyle.ShapeStyle = style;
			// New styles are added only after all properties are set, so the collection never
			// holds a half-configured style.
			if(!existing) _list.Add(ledStyle);
			StaticUpdate();
			return ledStyle;
		}

		/// <summary>
		/// Creates a new <see cref="LEDStyle"></see> instance and adds it to the collection.
		/// </summary>
		/// <returns><see cref="LEDStyle"></see>Returns a new <see cref="LEDStyle"></see>
		/// instance that is initialized with the default settings.</returns>
		[Description("Creates a new LEDStyle instance and adds it to the collection.")]
		public LEDStyle Create()
		{
			LEDStyle ledStyle = new LEDStyle(_control, this);
			ledStyle.PutName(GetUniqueName(ledStyle.GetName()));
			_list.Add(ledStyle);
			StaticUpdate();
			return ledStyle;
		}

		/// <summary>
		/// Represents the entry at the specified index of the collection.
		/// When passing an index within the bounds of the collection the  Index 
		/// parameter is treated as a zero-based int.
		/// When you pass an object of the type <see cref="LEDStyle"></see> 
		/// within the parameter, this object is treated as a collection member of the specified 
		/// <see cref="LEDStyleCollection"/>.
		/// When you pass a string that contains the name of an object within the parameter it is treated with 
		/// regard to its Name property.
		/// </summary>
		/// <param name="Index">An int, string or <see cref="LEDStyle"></see> object.</param>
		/// <value>The specified property value, which is based on the value of the property indexer Item.</value>
		[Description("Gets an existing LEDStyle object in the LEDStyleCollection.")]
		public LEDStyle this[object Index]
		{
			get
			{
				// Name lookups are exact and case-sensitive; a miss throws rather than returning
				// null, which Segment.OnPaintLED relies on to fall back to a plain fill.
				if(Index is System.String)
				{
					foreach(LEDStyle ledStyle in _list)
					{
						if(ledStyle.GetName() == (string) Index) 
						{
							return ledStyle;
						}
					}	
					throw new ArgumentException("This is not a valid Name!");
				}
				else if(Index is System.Int32)
				{
					int i = (int) Index;
					if ((i >= 0) && (i < _list.Count)) return (LEDStyle) _list[i];
					throw new ArgumentException("This Index value is out of range!");
				}
				else if(Index is LEDStyle)
				{
					foreach(LEDStyle ledStyle in _list)
					{ 
						if(ledStyle == Index) 
						{
							return ledStyle;
						}
					}
					throw new ArgumentException("This object is not contained in collection!");
				}
				throw new ArgumentException("Invalid argument type (try using int)");	
			}
		}

		#region Overrides
		
		/// <summary>
		/// Adds a <see cref="LEDStyle"/> to the collection.
		/// </summary>
		/// <param name="o">The new <see cref="LEDStyle"/> to be added to the collection.</param>
		/// <returns>Returns the position of the newly added <see cref="LEDStyle"/></returns>
		protected override int Add(object o)
		{
			if (o is LEDStyle)
			{
				LEDStyle ledStyle = (LEDStyle) o;
				// Renaming before Initialize keeps names unique; note Initialize itself resets
				// Name to "Style1", so the renamed value depends on PutName and Name being
				// distinct.
				ledStyle.PutName(GetUniqueName(ledStyle.GetName()));
				ledStyle.Initialize(_control, this);
			}
			return base.Add(o);
		}

		/// <summary>
		/// Creates a new instance of <see cref="LEDStyle"/>.
		/// </summary>
		/// <returns></returns>
		protected override IBaseObject CreateObject()
		{
			return Create();
		}

		/// <summary>
		/// This method is called when the <see cref="UIConfigDialog"/> is pasting
		/// an object to test if the object could be pasted to the collection.
		/// </summary>
		/// <param name="pasteobject">object reference to the new object.</param>
		/// <returns>returns a boolean that specifies if the object can be pasted into
		/// the collection.</returns>
		protected override bool CanPaste(object pasteobject)
		{
			if (pasteobject is LEDStyle) return true;
			return false;
		}
		
		#endregion
	}
}
