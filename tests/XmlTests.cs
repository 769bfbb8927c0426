/*
 * Checks that an LED saved to XML and loaded back restores its LED count, value, styles, per-LED
 * style IDs and exact painted pixels, whether the target is new, already painted, or the source
 * itself changed after saving. A second test checks that default values are left out of the file
 * and that loading resets fields missing from it.
 */
using System.Drawing;
using System.IO;
using GALDALOR.Instruments.LED;
using Xunit;

public class XmlTests
{
	[Fact]
	public void SavedLEDLoadsTheSameIntoANewOrAPaintedLED()
	{
		LED led = Draw.Make(100, 20, 6);
		led.Value = 4;
		Draw.Paint(led);
		led.Styles.Create("Style1", "[none]", "[none]", Color.Red, Color.DarkRed, LEDShapeStyle.Diamond);
		led.Styles.Create("Green", "[none]", "[none]", Color.Lime, Color.DarkGreen, LEDShapeStyle.Rectangle);
		led.LEDs.UpdateItem(1, "Green");
		led.LEDs.UpdateItem(4, "Green");
		string file = Path.GetTempFileName();
		led.SaveXML(file);
		Bitmap expected = Draw.Paint(led);

		LED painted = Draw.Make(100, 20, 1);
		Draw.Paint(painted);
		// Changing the source after saving makes its own reload a real restore test.
		led.Styles["Style1"].ShapeStyle = LEDShapeStyle.Circle;
		led.LEDs.UpdateItem(5, "Green");
		Draw.Paint(led);
		foreach(LED copy in new LED[] {Draw.Make(100, 20, 0), painted, led})
		{
			copy.LoadXML(file);
			Assert.Equal(6, copy.NumLeds);
			Assert.Equal(4, copy.Value);
			Assert.Equal("Green", copy.LEDs[4].StyleID);
			Assert.Equal("LED5", copy.LEDs[5].GetName());
			Assert.Equal(2, copy.Styles.Count);
			Assert.Equal(LEDShapeStyle.Diamond, copy.Styles["Style1"].ShapeStyle);
			Assert.Equal(Color.DarkGreen, copy.Styles["Green"].OffColor);
			Bitmap bmp = Draw.Paint(copy);
			for(int x = 0; x < 100; x++)
				for(int y = 0; y < 20; y++)
					Assert.Equal(expected.GetPixel(x, y), bmp.GetPixel(x, y));
		}

		// A failed load must leave the target's six LEDs unchanged.
		Assert.Throws<FileNotFoundException>(() => painted.LoadXML(file + ".missing"));
		Assert.Equal(6, painted.NumLeds);
	}

	[Fact]
	public void DefaultsAreNotWrittenAndMissingValuesReadAsDefaults()
	{
		LED led = Draw.Make(100, 20, 2);
		Draw.Paint(led);
		string file = Path.GetTempFileName();
		led.SaveXML(file);
		string xml = File.ReadAllText(file);
		Assert.DoesNotContain("<Value>", xml);
		Assert.DoesNotContain("<StyleID>", xml);

		LED other = Draw.Make(100, 20, 2);
		other.Value = 2;
		other.LEDs.UpdateItem(0, "Green");
		// Value 2 and style Green were set beforehand, so the passing asserts show that missing
		// elements overwrite them with defaults.
		other.LoadXML(file);
		Assert.Equal(0, other.Value);
		Assert.Equal("Style1", other.LEDs[0].StyleID);
	}
}
