using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LED;
using Xunit;

// Mono's WinForms serves one UI thread at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Makes, paints and reads LEDs.
/// </summary>
static class Draw
{
	public static LED Make(int width, int height, int lamps)
	{
		LED led = new LED();
		led.Size = new Size(width, height);
		led.NumLeds = lamps;
		return led;
	}

	public static Bitmap Paint(Control control)
	{
		Bitmap bmp = new Bitmap(control.Width, control.Height);
		control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
		return bmp;
	}

	/// <summary>
	/// Paints the LED and reads each lamp's centre as the index of its colour among looks
	/// (default off, on), or '?'.
	/// </summary>
	public static string Lamps(LED led, params Color[] looks)
	{
		if(looks.Length == 0)
			looks = new Color[] {Color.DarkRed, Color.Red};
		Bitmap bmp = Paint(led);
		string s = "";
		for(int i = 0; i < led.NumLeds; i++)
		{
			float f = (i + 0.5f) / led.NumLeds;
			Color c = led._currentOrientation == DisplayOrientation.Vertical ? bmp.GetPixel(led.Width / 2, (int)(f * led.Height)) : bmp.GetPixel((int)(f * led.Width), led.Height / 2);
			int k = Array.FindIndex(looks, look => look.ToArgb() == c.ToArgb());
			s += k < 0 ? "?" : k.ToString();
		}
		return s;
	}

	public static void Is(Color expected, Bitmap bmp, int x, int y)
	{
		Assert.Equal(expected.ToArgb(), bmp.GetPixel(x, y).ToArgb());
	}

	public static ImageCollection Images()
	{
		ImageCollection images = new ImageCollection();
		foreach(Color c in new Color[] {Color.Blue, Color.Yellow})
		{
			Bitmap bmp = new Bitmap(8, 8);
			using(Graphics g = Graphics.FromImage(bmp))
				g.Clear(c);
			images.Create(c == Color.Blue ? "on" : "off", bmp);
		}
		return images;
	}
}

/// <summary>
/// Plays a property grid for one property: its context and editor service, where the test's own
/// Pick acts as the user in the drop-down or dialog.
/// </summary>
class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
{
	private Action<Control> _pick;

	public EditorHost(object instance, string property, Action<Control> pick)
	{
		Instance = instance;
		PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
		_pick = pick;
	}

	public object Instance { get; private set; }
	public PropertyDescriptor PropertyDescriptor { get; private set; }
	public IContainer Container { get { return null; } }

	/// <summary>
	/// Runs the editor as the grid does and stores what it returns.
	/// </summary>
	public object Edit(UITypeEditor editor)
	{
		object value = editor.EditValue(this, this, PropertyDescriptor.GetValue(Instance));
		if(!PropertyDescriptor.IsReadOnly)
			PropertyDescriptor.SetValue(Instance, value);
		return value;
	}

	public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
	public bool OnComponentChanging() { return true; }
	public void OnComponentChanged() { }
	public void CloseDropDown() { }
	public void DropDownControl(Control control) { _pick(control); }

	public DialogResult ShowDialog(Form dialog)
	{
		dialog.Shown += delegate { _pick(dialog); dialog.Close(); };
		return dialog.ShowDialog();
	}
}
