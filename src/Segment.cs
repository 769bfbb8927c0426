using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GALDALOR.Instruments.Common;
using BaseCollection = GALDALOR.Instruments.Common.BaseCollection;


namespace GALDALOR.Instruments.LED
{
	/// <summary>
	/// This collection class holds a collection of <see cref="Segment"/> objects. 
	/// This class defines the collection properties and methods that are required for the SegmentsCollection implementation.
	/// </summary>
	public class SegmentCollection: BaseCollection
	{
		#region Constructor

		internal SegmentCollection(IBaseControl basecontrol):base(basecontrol)
		{
			_name = "LED";
			_rootChildName = "LED";
		}

		#endregion

		#region Helper functions

		internal int GetIndex(string name)
		{
			int i;
			for(i=0;i<this.Count;i++)
				if (this[i].GetName() == name) return i;
			return -1;
		}

		/// <summary>
		/// Changes the appearance of the segment at the position specified by idx to the style named by styleID.
		/// </summary>
		/// <param name="idx">Index of the segment.</param>
		/// <param name="styleID">New style name.</param>
		public void UpdateItem(int idx, string styleID)
		{
			// Any failure, such as an out-of-range index, is swallowed and the segment is left
			// unchanged.
			try
			{
				this[idx].StyleID = styleID;
			} 
			catch {}
		}

		private bool NameFound(string name)
		{
			bool found = false;
			foreach (Segment obj in _list)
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
			if (!NameFound(requestedName)) return requestedName;

			const string numbers = "0123456789";
			string s = requestedName;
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
		/// Creates a new Segment instance and adds it to the SegmentCollection.
		/// </summary>
		/// <returns>Returns a new Segment instance.</returns>
		[Description("Creates a new Segment instance and adds it to the SegmentCollection.")]
		public Segment Create()
		{
			Segment segment = new Segment(_control, this);
			segment.PutName(GetUniqueName(segment.GetName()));
			int c = _list.Add(segment);
			// A new segment copies the style of the one before it, so added LEDs continue the look
			// of the last one; the first keeps "Style1".
			if (c > 0) segment.Initialize((Segment)_list[c - 1]);
			if (_dialog != null)
				_dialog.RefreshPropGrid();
			StaticUpdate();
			return segment;
		}

		/// <summary>
		/// Represents the entry at the specified index of the collection.
		/// When passing an index within the bounds of the collection the  Index 
		/// parameter is treated as a zero-based int.
		/// When you pass an object of the type <see cref="Segment"></see> 
		/// within the parameter, this object is treated as a collection member of the specified 
		/// <see cref="SegmentCollection"/>.
		/// When you pass a string that contains the name of an object within the parameter it is treated with 
		/// regard to its Name property.
		/// </summary>
		/// <param name="Index">An int, string or <see cref="Segment"></see> object.</param>
		/// <value>The specified property value, which is based on the value of the property indexer Item.</value>
		[Description("Gets an existing Segment object in the SegmentCollection.")]
		public Segment this[object Index]
		{
			get
			{
				return (Segment) ((IBaseCollection) this).Find(Index);
			}
		}

		/// <summary>
		/// Returns the number of items in the collection.
		/// </summary>
		[Description("The number of objects in the collection.")]
		public int Count
		{get {return _list.Count;}
			set
			{
				// Counts below 1 are ignored; the upper limit is 32 in Binary mode, where each
				// LED is one bit of Value, and 100 in Raw mode.
				if(value < 1) return;
				if(((LED) _control).Mode == LEDMode.Binary)
				{
					if (value > 32) value = 32;
				}
				else
				{
					if (value > 100) value = 100;
				}
				if (value > _list.Count)
					for(int i=_list.Count; i<value; i++)
						TreeInsertNew();
				else
					for(int i=_list.Count, j=value;j<i;j++)
					{
						if (_dialog != null)
							((IBaseObject)_list[_list.Count - 1]).GetTreeNode().Remove();
						((IBaseObject)_list[_list.Count - 1]).TreeRemove();
					}
				StaticUpdate();
			}
		}

		#region Overrides

		/// <summary>
		/// Adds a <see cref="Segment"/> to the collection.
		/// </summary>
		/// <param name="o">The new <see cref="Segment"/> to be added to the collection.</param>
		/// <returns>Returns the position of the newly added <see cref="Segment"/></returns>
		protected override int Add(object o)
		{
			if (o is Segment)
			{
				Segment segment = (Segment) o;
				segment.PutName(GetUniqueName(segment.GetName()));
				segment.Initialize(_control, this);
			}
			return base.Add(o);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Segment"/>.
		/// </summary>
		/// <returns></returns>
		protected override IBaseObject CreateObject()
		{
			((LED) _control).ResizeAdd();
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
			if (pasteobject is Segment) return true;
			return false;
		}

		#endregion

		#region Paint Routines

		private int _stepValue = 0;

		internal float ShapeHeight{get{return _shapeHeight;}}
		internal float ShapeWidth{get{return _shapeWidth;}}
		internal int StepValue{get {return _stepValue;}}

		private float _shapeWidth = 0;
		private float _shapeHeight=0;

		internal void OnPaintLEDs(Graphics g)
		{
			LED ledControl = (LED) _control;
			Background back = ledControl.GetBackground();
			Matrix m = g.Transform;
			// Undoes the outer-rectangle scaling so the LEDs are laid out in inner-rectangle
			// units; the saved transform is restored at the end.
			g.ScaleTransform(1/ back.OuterRect.Width,1/ back.OuterRect.Height,MatrixOrder.Prepend);
			if (back.InnerRect.X > 0 || back.InnerRect.Y > 0) 
				g.TranslateTransform(back.InnerRect.X,back.InnerRect.Y,MatrixOrder.Prepend);

			float stepX = 0, stepY = 0;
			float cnt = Count;
			float spacing = ledControl.Spacing;

			float oWidth = 0, oHeight = 0;

			if (ledControl._currentOrientation == DisplayOrientation.Horizontal)
			{
				// Each cell gets an equal share of the inner width minus one spacing; e.g. width
				// 100, 4 LEDs, spacing 2 gives 23-wide cells stepped 25 apart.
				oWidth = back.InnerRect.Width / cnt - spacing;
				oHeight = back.InnerRect.Height;
				stepX = oWidth + ledControl.Spacing;
				stepY = 0;

				// Step between cells rounded to the nearest whole unit; with the numbers above
				// this is 25.
				_stepValue = (int) (oWidth + spacing + 0.5f);
				_shapeWidth = (oWidth + spacing) / back.InnerRect.Width;
				_shapeHeight = oHeight / back.InnerRect.Height;
			}
			else
			{
				oWidth = back.InnerRect.Width;
				oHeight = back.InnerRect.Height / cnt - spacing;

				stepX = 0;
				stepY = oHeight + ledControl.Spacing;

				_stepValue = (int) (oHeight + spacing + 0.5f);
				_shapeWidth = oWidth/ back.InnerRect.Width;
				_shapeHeight = (oHeight + spacing) / back.InnerRect.Height;
			}
			int segmentIndex = 0;
			long mask = 1;
			if (ledControl.Direction == DisplayDirection.Reverse)
				mask = (long) Math.Pow(2,_list.Count - 1);
			int lastSegment = 0;
			long d;
			foreach (Segment seg in _list)
			{
				lastSegment ++;
				// The last cell absorbs the trailing spacing so the row fills the inner rectangle
				// exactly.
				if (lastSegment == Count && ledControl._currentOrientation == DisplayOrientation.Horizontal)
					oWidth += spacing;
				else if (lastSegment == Count)
					oHeight += spacing;
				if (ledControl.Mode == LEDMode.Raw)
				{
					// In Raw mode the first d segments counted from the starting edge light up;
					// Value 3 lights the three LEDs nearest that edge.
					if (ledControl.Direction == DisplayDirection.Reverse)
						d = _list.Count - (segmentIndex + 1);
					else
						d = segmentIndex;
					if(d < ledControl.Value) seg.OnPaintLED(g, true, oWidth, oHeight);
					else seg.OnPaintLED(g, false, oWidth, oHeight);
				}
				else if (ledControl.Mode == LEDMode.Binary)
				{
					// In Binary mode each LED shows one bit of Value; bit 0 is the first LED
					// in Normal direction or the last LED in Reverse.
					if((ledControl.Value & mask) == mask) seg.OnPaintLED(g, true, oWidth,  oHeight);
					else seg.OnPaintLED(g, false, oWidth, oHeight);
					if (ledControl.Direction == DisplayDirection.Normal)
						mask <<= 1;
					else
						mask >>= 1;
				}
				segmentIndex ++;
				// Prepending the translation moves each following segment by one step along the
				// orientation.
				g.TranslateTransform(stepX, stepY, MatrixOrder.Prepend);
			}
			g.Transform = m;
			m.Dispose();
		}
		
		#endregion
	}

	/// <summary>
	/// This class represent the visual presentation of a single segment in your LED display.
	/// </summary>
	public class Segment: BaseCollectionObject, IDisposable
	{
		#region Represents the Segment object 
		internal Segment()
		{
			PutName("LED");
		}
		#endregion

		#region Fields
		private bool _active = false;
		private string _styleID = "Style1";
		private SegmentCollection _segments = null;
		#endregion

		#region Internal Methods

		internal Segment(IBaseControl basecontrol, BaseCollection collection)
		{
			Initialize(basecontrol, collection);	
		}

		/// <summary>
		/// Copies only the style name from the neighbour segment, not its state.
		/// </summary>
		internal void Initialize(Segment seg)
		{
			_styleID = seg.StyleID;
		}

		/// <summary>
		/// Names the segment "LED" if it has no name yet; Add gives it a unique name before this call.
		/// </summary>
		internal void Initialize(IBaseControl basecontrol, BaseCollection collection)
		{
			base.Initialize (basecontrol, collection);
			this.Name = "LED";
			_segments = ((SegmentCollection) collection);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// This function writes the contents of the objects to <see cref="XMLPersist"/>.
		/// </summary>
		/// <param name="info">Reference to an <see cref="XMLPersist"/> object.</param>
		protected override void WriteXML(XMLPersist info)
		{
			info.AddValue("StyleID",_styleID, "Style1");
			info.AddValue("Enabled", _active, false);
			base.WriteXML (info);
		}

		/// <summary>
		/// This function reads the contents of the objects from <see cref="XMLPersist"/>.
		/// </summary>
		/// <param name="info">Reference to an <see cref="XMLPersist"/> object.</param>
		protected override void ReadXML(XMLPersist info)
		{
			info.GetValue("StyleID", ref _styleID,"Style1");
			// The stored on/off state is overwritten on the next paint, since OnPaintLED sets it
			// from Value.
			info.GetValue("Enabled",ref _active, false);
			base.ReadXML (info);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies the appearance of the LED segment.
		/// </summary>
		[Description("The Style used to draw the LED."), Editor(typeof(ShapDropDownStyle), typeof(UITypeEditor))]
		public string StyleID
		{
			get
			{
				return _styleID;
			}
			set
			{
				_styleID = value;
				DynamicUpdate();
			}
		}

		/// <summary>
		/// This property allows you to determine or define the on/off state of the LED.
		/// </summary>
		[Description("The state of the LED.")]
		public bool Enabled
		{
			get {	return _active; }
			// The assigned value is ignored; the control decides the state via SetLEDState using
			// this segment's name.
			set
			{
				((LED) _control).SetLEDState(this.Name);
			}
		}

		#endregion

		#region Paint Routines

		internal void OnPaintLED(Graphics g, bool isActive, float oWidth, float oHeight)
		{
			// The enabled state reflects what was last drawn, not an independent setting.
			_active = isActive;
			try
			{
				LEDStyle style = ((LED) _control).Styles[_styleID];
				style.OnPaintStyle(g, isActive, oWidth, oHeight);
			}
			catch
			{
				// An unknown style name makes the indexer throw, and the segment is drawn as a
				// plain dark red rectangle instead.
				g.FillRectangle(Brushes.DarkRed, 0,0, oWidth, oHeight);
			}
		}

		#endregion
	}

	/// <summary>
	/// This class defines the style of window that displays the list box when you wish to change the style
	/// of any <see cref="Segment">Segments</see>. 
	/// You can use it when creating your customized editors.
	/// </summary>
	public class ShapDropDownStyle : UITypeEditor
	{

		/// <summary>
		/// This function handles the behavior of the ShapDropDownStyle control when it is 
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
					Segment seg = (Segment) context.Instance;
					LEDStyleCollection ledStyles = ((LED) (seg.GetBaseControl())).Styles;
					foreach(LEDStyle style in ledStyles)
						edit.Items.Add(style.GetName());
					string s = seg.StyleID;
					// Starts at the first style and advances per mismatch; a StyleID that is not
					// found selects nothing.
					int index = 0;
					foreach(LEDStyle style in ledStyles)
					{
						if (style.GetName() == s) break;
						index ++;
					}
					edit.SelectedIndex = index < edit.Items.Count ? index : -1;
					edSvc.DropDownControl(edit);
					// Unlike the image editor there is no "[none]" entry; with nothing selected the
					// StyleID stays as it was.
					if (edit.SelectedIndex >= 0) value = edit.Items[edit.SelectedIndex];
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
		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;
	}

	/// <summary>
	/// This enumeration defines all available resize options for the <see cref="LED"/> control.
	/// </summary>
	public enum LEDResizeType
	{
		/// <summary>
		/// Auto resize the segments inside of a <see cref="LED"/> control's client area based on 
		/// the control size and the number of segments that are there at any point.
		/// </summary>
		AutoReSize,

		/// <summary>
		/// All the segment styles scale with the size of the control.
		/// </summary>
		NoReSize
	};

	/// <summary>
	/// This enumeration defines how a <see cref="LED"/> control shows its Value.
	/// </summary>
	public enum LEDMode
	{
		/// <summary>
		/// The first Value segments are lit, as a bar.
		/// </summary>
		Raw,

		/// <summary>
		/// Each segment shows one bit of Value.
		/// </summary>
		Binary
	};

	/// <summary>
	/// This enumeration defines the outlines of an <see cref="LEDStyle"/>.
	/// </summary>
	public enum LEDShapeStyle
	{
		/// <summary>
		/// A rectangle filling the segment.
		/// </summary>
		Rectangle,

		/// <summary>
		/// An ellipse filling the segment.
		/// </summary>
		Circle,

		/// <summary>
		/// A diamond touching the middle of each side.
		/// </summary>
		Diamond,

		/// <summary>
		/// The outline given to SetCustomShape.
		/// </summary>
		Custom
	};
}
