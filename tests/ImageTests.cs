/*
 * Checks image fills. Style images fill lit and unlit lamps, an image name with no image falls
 * back to the style's colour, images assigned during initialization show after EndInit, and
 * BackPicture paints behind the lamps.
 */
using System.ComponentModel;
using System.Drawing;
using GALDALOR.Instruments.LED;
using Xunit;

public class ImageTests
{
	/// <summary>
	/// Gives every lamp the named style.
	/// </summary>
	static void UseStyle(LED led, string style)
	{
		for(int i = 0; i < led.NumLeds; i++)
			led.LEDs.UpdateItem(i, style);
	}

	[Fact]
	public void StyleImagesFillTheLampsAndMissingNamesFallBackToColours()
	{
		LED led = Draw.Make(100, 20, 4);
		led.Value = 2;
		led.Images = Draw.Images();
		led.Styles.Create("Pic", "on", "off", Color.Red, Color.DarkRed, LEDShapeStyle.Rectangle);
		UseStyle(led, "Pic");
		// With Value 2 of 4, the first two lamps show the on image (blue, index 1) and the rest
		// show the off image (yellow, index 0).
		Assert.Equal("1100", Draw.Lamps(led, Color.Yellow, Color.Blue));
		// The on image now names nothing, so lit lamps fall back to the on colour red, index 2.
		led.Styles.Create("Pic", "missing", "off", Color.Red, Color.DarkRed, LEDShapeStyle.Rectangle);
		Assert.Equal("2200", Draw.Lamps(led, Color.Yellow, Color.Blue, Color.Red));
	}

	[Fact]
	public void ImagesNamedWhileInitializingApplyAtEndInit()
	{
		LED led = Draw.Make(100, 20, 4);
		((ISupportInitialize)led).BeginInit();
		led.Styles.Create("Pic", "on", "off", Color.Red, Color.DarkRed, LEDShapeStyle.Rectangle);
		UseStyle(led, "Pic");
		led.Value = 1;
		// Images arrive after the style and Value, yet EndInit applies the named images: lamp 0
		// shows blue.
		led.Images = Draw.Images();
		((ISupportInitialize)led).EndInit();
		Assert.Equal("1000", Draw.Lamps(led, Color.Yellow, Color.Blue));
	}

	[Fact]
	public void BackPicturePaintsBehindTheLamps()
	{
		LED led = Draw.Make(100, 20, 4);
		led.Images = Draw.Images();
		// x 24 lies inside the first lamp's cell, and the back picture shows there as yellow.
		led.BackPicture.Index = "off";
		Draw.Is(Color.Yellow, Draw.Paint(led), 24, 10);
		led.BackPicture.Index = "[none]";
		Draw.Is(SystemColors.Control, Draw.Paint(led), 24, 10);
	}
}
