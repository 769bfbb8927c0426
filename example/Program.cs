using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LED;

/// <summary>
/// A form hosting a bar LED, a binary LED and an LED with images, and a property grid showing
/// the LED last clicked.
/// </summary>
static class Program
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		form.Text = "LED example";
		form.ClientSize = new Size(680, 300);
		PropertyGrid grid = new PropertyGrid();
		grid.Dock = DockStyle.Right;
		grid.Width = 320;
		form.Controls.Add(grid);

		LED bar = Add(form, grid, 20, 10);
		bar.KeyboardControl = true;
		bar.MouseControl = true;
		bar.Value = 4;

		LED binary = Add(form, grid, 80, 8);
		binary.Mode = LEDMode.Binary;
		// In binary mode each lamp is one bit, so eight lamps hold 0 to 255; 0x5A is 90.
		binary.Value = 0x5A;

		ImageCollection images = new ImageCollection();
		images.Create("on", Disc(Color.Gold));
		images.Create("off", Disc(Color.DimGray));
		LED pictures = Add(form, grid, 140, 6);
		pictures.Images = images;
		// A style named "Style1" replaces the one the lamps use by default, so every lamp draws
		// the discs.
		pictures.Styles.Create("Style1", "on", "off", Color.Red, Color.DarkRed, LEDShapeStyle.Circle);
		pictures.Value = 3;

		grid.SelectedObject = bar;
		Application.Run(form);
	}

	static LED Add(Form form, PropertyGrid grid, int top, int lamps)
	{
		LED led = new LED();
		led.Location = new Point(20, top);
		led.Size = new Size(300, 40);
		led.NumLeds = lamps;
		// Clicking an LED shows it in the grid and gives it focus, so its arrow keys reach it
		// while KeyboardControl is on.
		led.MouseDown += delegate { grid.SelectedObject = led; led.Focus(); };
		// Refreshes the grid so Value follows changes made with the keys or the mouse.
		led.Change += delegate { grid.Refresh(); };
		form.Controls.Add(led);
		return led;
	}

	static Bitmap Disc(Color color)
	{
		Bitmap bmp = new Bitmap(16, 16);
		using(Graphics g = Graphics.FromImage(bmp))
		using(SolidBrush brush = new SolidBrush(color))
		{
			g.Clear(Color.Black);
			g.FillEllipse(brush, 2, 2, 12, 12);
		}
		return bmp;
	}
}
