/*
 * Runs property editors through EditorHost. A Pick callback acts as the user: it checks the
 * drop-down's items and selection, then picks an item, which Edit writes back to the property.
 * Each test builds an LED holding the two test images, "on" in blue and "off" in yellow, and a
 * Green style whose on image is "on".
 */
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LED;
using Xunit;

public class EditorTests
{
	static LED MakeWithStyles()
	{
		LED led = Draw.Make(100, 20, 4);
		led.Images = Draw.Images();
		Draw.Paint(led);
		led.Styles.Create("Green", "on", "[none]", Color.Lime, Color.DarkGreen, LEDShapeStyle.Rectangle);
		return led;
	}

	/// <summary>
	/// Checks the list's items and selection, then picks an item.
	/// </summary>
	static System.Action<Control> Pick(string[] items, string selected, string pick)
	{
		// Setting SelectedItem is how the pick reaches the value that the editor returns.
		return control =>
		{
			ListBoxEditorCtrl list = (ListBoxEditorCtrl)control;
			Assert.Equal(items, list.Items.Cast<string>());
			Assert.Equal(selected, list.SelectedItem);
			list.SelectedItem = pick;
		};
	}

	[Fact]
	public void ValueBarSpansTheModesRangeAndSetsValue()
	{
		LED led = Draw.Make(100, 20, 5);
		new EditorHost(led, "Value", control =>
		{
			FlashTrackBar bar = (FlashTrackBar)control;
			Assert.Equal(0, bar.Min);
			// In bar mode the bar runs from 0 to NumLeds, here 5.
			Assert.Equal(5, bar.Max);
			bar.Value = 3;
		}).Edit(new FlashTrackBarValueEditor());
		Assert.Equal(3, led.Value);

		led.Mode = LEDMode.Binary;
		new EditorHost(led, "Value", control =>
		{
			FlashTrackBar bar = (FlashTrackBar)control;
			// In binary mode with 5 lamps the top is 2^5 - 1 = 31.
			Assert.Equal(31, bar.Max);
			bar.Value = 21;
		}).Edit(new FlashTrackBarValueEditor());
		Assert.Equal(21, led.Value);
	}

	[Fact]
	public void StyleIDListsTheStylesAndSetsThePick()
	{
		LED led = MakeWithStyles();
		new EditorHost(led.LEDs[1], "StyleID", Pick(new[] {"Style1", "Green"}, "Style1", "Green")).Edit(new ShapDropDownStyle());
		Assert.Equal("Green", led.LEDs[1].StyleID);

		led.LEDs[1].StyleID = "Gone";
		// A name that no style has shows no selection, and picking nothing leaves "Gone" in place.
		new EditorHost(led.LEDs[1], "StyleID", Pick(new[] {"Style1", "Green"}, null, null)).Edit(new ShapDropDownStyle());
		Assert.Equal("Gone", led.LEDs[1].StyleID);
	}

	[Fact]
	public void StyleImageListsTheImagesAndPaintsThePreview()
	{
		LED led = MakeWithStyles();
		LEDStyle green = led.Styles["Green"];
		EditorHost host = new EditorHost(green, "OffImage", Pick(new[] {"[none]", "on", "off"}, "[none]", "off"));
		Assert.Equal("off", host.Edit(new IconDropDownStyle()));
		Assert.Equal("off", green.OffImage);
		new EditorHost(green, "OnImage", Pick(new[] {"[none]", "on", "off"}, "on", "[none]")).Edit(new IconDropDownStyle());
		Assert.Equal("[none]", green.OnImage);
		// The list offers "[none]" first. A name with no image shows "[none]" as selected.
		green.OnImage = "gone";
		new EditorHost(green, "OnImage", Pick(new[] {"[none]", "on", "off"}, "[none]", "on")).Edit(new IconDropDownStyle());
		Assert.Equal("on", green.OnImage);

		Bitmap bmp = new Bitmap(20, 20);
		// PaintValue draws the named image into the preview rectangle, so "off" fills it yellow.
		using(Graphics g = Graphics.FromImage(bmp))
			new IconDropDownStyle().PaintValue(new PaintValueEventArgs(host, "off", g, new Rectangle(0, 0, 20, 20)));
		Draw.Is(Color.Yellow, bmp, 10, 10);
	}

	[Fact]
	public void BackPictureListsTheImagesAndRepaints()
	{
		LED led = MakeWithStyles();
		// The BackPicture editor sets the Index of the control's picture, and the next paint shows
		// the yellow image at 24, 10.
		new EditorHost(led, "BackPicture", Pick(new[] {"[none]", "on", "off"}, "[none]", "off")).Edit(new IconDropDownParent());
		Assert.Equal("off", led.BackPicture.Index);
		Draw.Is(Color.Yellow, Draw.Paint(led), 24, 10);
	}
}
