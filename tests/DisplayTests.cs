/*
 * Checks what a painted LED shows: which lamps light for a Value in bar and binary modes, how
 * direction and orientation move them, where spacing and borders fall, how styles colour and
 * outline lamps, the limits on the lamp count and the ways a lamp can be looked up. Most checks
 * paint into a bitmap and read pixels, so the coordinates follow from a 100 by 20 control split
 * into equal lamp cells.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LED;
using Xunit;

public class DisplayTests
{
	[Fact]
	public void BarLightsValueLampsFromTheStartEdge()
	{
		LED led = Draw.Make(100, 20, 5);
		led.Value = 3;
		// Bar mode lights Value lamps from the start edge, so 3 of 5 reads 11100. Reverse lights
		// them from the far edge instead.
		Assert.Equal("11100", Draw.Lamps(led));
		led.Direction = DisplayDirection.Reverse;
		Assert.Equal("00111", Draw.Lamps(led));
		// Making the control taller than it is wide switches the current orientation to vertical
		// without Orientation being set.
		led.Size = new Size(20, 100);
		Assert.Equal("00111", Draw.Lamps(led));
		Assert.Equal(DisplayOrientation.Vertical, led._currentOrientation);
		led.Size = new Size(100, 100);
		led.Orientation = DisplayOrientation.Vertical;
		Assert.Equal("00111", Draw.Lamps(led));
	}

	[Fact]
	public void SpacingAndBorderFrameTheLamps()
	{
		LED led = Draw.Make(100, 20, 5);
		led.Styles.Create("Style1", "[none]", "[none]", Color.Red, Color.DarkRed, LEDShapeStyle.Rectangle);
		led.Spacing = 10;
		led.BorderType = BevelTypeEnum.Solid;
		led.BorderWidth = 3;
		led.BorderColor = Color.Blue;
		Bitmap bmp = Draw.Paint(led);
		// A 3 pixel solid border covers pixels 0 to 2 on each edge, so lamp colour starts at 3 and
		// ends at 96, with the border at 97.
		Draw.Is(Color.Blue, bmp, 2, 10);
		Draw.Is(Color.DarkRed, bmp, 3, 10);
		Draw.Is(Color.DarkRed, bmp, 10, 3);
		Draw.Is(Color.Blue, bmp, 10, 2);
		// x 15 lies in the 10 pixel gap after the first lamp, where the background shows.
		Draw.Is(SystemColors.Control, bmp, 15, 10);
		Draw.Is(Color.DarkRed, bmp, 96, 16);
		Draw.Is(Color.Blue, bmp, 97, 17);
	}

	[Fact]
	public void BinaryShowsOneBitALamp()
	{
		LED led = Draw.Make(100, 20, 4);
		led.Mode = LEDMode.Binary;
		// 11 is binary 1011. With the lowest bit on the first lamp it reads 1101.
		led.Value = 11;
		Assert.Equal("1101", Draw.Lamps(led));
		// Enabling lamp 2 sets bit 2, so Value goes from 1 to 5 and reads 1010.
		led.Value = 1;
		led.LEDs[2].Enabled = true;
		Assert.Equal(5, led.Value);
		Assert.Equal("1010", Draw.Lamps(led));
		led.Direction = DisplayDirection.Reverse;
		Assert.Equal("0101", Draw.Lamps(led));
	}

	[Fact]
	public void ValueIsCappedOutsideInitializationAndRaisesChange()
	{
		LED led = Draw.Make(100, 20, 4);
		int changes = 0;
		led.Change += delegate { changes++; };
		// Outside initialization, Value is capped to 0 through NumLeds in bar mode, and to 0
		// through 2^NumLeds - 1 in binary, which is 15 for 4 lamps.
		led.Value = -3;
		Assert.Equal(0, led.Value);
		led.Value = 9;
		Assert.Equal(4, led.Value);
		led.Mode = LEDMode.Binary;
		led.Value = 99;
		Assert.Equal(15, led.Value);
		((ISupportInitialize)led).BeginInit();
		// Between BeginInit and EndInit the value is kept uncapped, and it stays 99 after EndInit.
		led.Value = 99;
		((ISupportInitialize)led).EndInit();
		Assert.Equal(99, led.Value);
		Assert.Equal(3, changes);
	}

	[Fact]
	public void StylesGiveLampsTheirColoursAndOutlines()
	{
		LED led = Draw.Make(100, 20, 4);
		led.Value = 1;
		Draw.Paint(led);
		led.Styles.Create("Green", "[none]", "[none]", Color.Lime, Color.DarkGreen, LEDShapeStyle.Rectangle);
		led.LEDs.UpdateItem(1, "Green");
		led.LEDs.UpdateItem(2, "Missing");
		Bitmap bmp = Draw.Paint(led);
		// Value 1 lights lamp 0 red. Green lamp 1 is off, so it is dark green. Lamp 2 names a
		// missing style and is expected in the unlit dark red of Style1.
		Draw.Is(Color.Red, bmp, 11, 10);
		Draw.Is(Color.Red, bmp, 4, 4);
		Draw.Is(SystemColors.Control, bmp, 1, 1);
		Draw.Is(Color.DarkGreen, bmp, 26, 1);
		Draw.Is(Color.DarkRed, bmp, 51, 1);

		// Creating a name that already exists replaces that style: the count stays 2, and the
		// diamond leaves the corner pixel at 4, 4 bare.
		led.Styles.Create("Style1", "[none]", "[none]", Color.Red, Color.DarkRed, LEDShapeStyle.Diamond);
		Assert.Equal(2, led.Styles.Count);
		bmp = Draw.Paint(led);
		Draw.Is(Color.Red, bmp, 11, 10);
		Draw.Is(SystemColors.Control, bmp, 4, 4);

		// The x, y pairs (0,0), (0.5,1), (1,0) make a triangle with its apex at the bottom middle,
		// so 2, 1 near the top fills and 2, 18 near the bottom is bare.
		led.Styles["Style1"].SetCustomShape(new float[] {0, 0, 0.5f, 1, 1, 0});
		bmp = Draw.Paint(led);
		Draw.Is(Color.Red, bmp, 2, 1);
		Draw.Is(SystemColors.Control, bmp, 2, 18);
	}

	[Fact]
	public void NumLedsAddsLampsInTheStyleBeforeAndGrowsTheControl()
	{
		LED led = Draw.Make(100, 20, 4);
		Draw.Paint(led);
		led.LEDs.UpdateItem(3, "Green");
		// The new lamps copy the style of the last lamp, and the width grows by the 25 pixel cell
		// of each lamp: 100 / 4 * 6 = 150.
		led.NumLeds = 6;
		Assert.Equal(6, led.LEDs.Count);
		Assert.Equal("Green", led.LEDs[5].StyleID);
		Assert.Equal(150, led.Width);
		// 0 is ignored. Counts above 100 are capped at 100, and binary mode caps them at 32.
		led.NumLeds = 0;
		Assert.Equal(6, led.NumLeds);
		led.NumLeds = 2;
		Assert.Equal(2, led.NumLeds);
		led.NumLeds = 500;
		Assert.Equal(100, led.NumLeds);
		led.Mode = LEDMode.Binary;
		led.NumLeds = 50;
		Assert.Equal(32, led.NumLeds);
	}

	[Fact]
	public void LampsAreFoundByIndexNameOrThemselves()
	{
		LED led = Draw.Make(100, 20, 3);
		Segment second = led.LEDs[1];
		// Lamps are named LED, LED1 and so on. An out-of-range index or an unknown name throws
		// ArgumentException.
		Assert.Equal("LED1", second.GetName());
		Assert.Same(second, led.LEDs["LED1"]);
		Assert.Same(second, led.LEDs[second]);
		Assert.Throws<ArgumentException>(() => led.LEDs[3]);
		Assert.Throws<ArgumentException>(() => led.LEDs["LED9"]);
	}
}
