/*
 * Feeds key, mouse-button and wheel events straight into an LED subclass and checks how Value
 * follows. Input is ignored until KeyboardControl or MouseControl is turned on. The checks cover
 * both directions, bar and binary modes, and vertical layout. Changes counts Change events so the
 * tests can check how many sets actually changed the value.
 */
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Instruments.LED;
using Xunit;

public class InputTests
{
	/// <summary>
	/// An LED that takes the key and mouse events a form would send it.
	/// </summary>
	class InputLED : LED
	{
		public int Changes;

		public InputLED(int width, int height, int lamps)
		{
			Size = new Size(width, height);
			NumLeds = lamps;
			Change += delegate { Changes++; };
			// Paints once, so input arrives at a control that has been drawn.
			Draw.Paint(this);
		}

		public bool Key(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
			// Returns IsInputKey, so the test sees which keys the control claims for itself.
			return IsInputKey(key);
		}

		public void Press(int x, int y)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		public void Drag(int x, int y)
		{
			OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
		}

		public void Release(int x, int y)
		{
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		public void Wheel(int delta)
		{
			OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 50, 10, delta));
		}
	}

	[Fact]
	public void KeysStepTheValueWhenKeyboardControlIsOn()
	{
		InputLED led = new InputLED(100, 20, 5);
		// With KeyboardControl off, End neither changes Value nor counts as an input key.
		Assert.False(led.Key(Keys.End));
		Assert.Equal(0, led.Value);
		led.KeyboardControl = true;
		// End jumps to the top, 5. Left and Down each step down one (5 to 3), PageDown takes 3 to
		// 1, Right and Up step back to 3, PageUp reaches 5 and Home reaches 0.
		led.Key(Keys.End);
		Assert.Equal(5, led.Value);
		Assert.True(led.Key(Keys.Left));
		Assert.True(led.Key(Keys.Down));
		Assert.Equal(3, led.Value);
		led.Key(Keys.PageDown);
		Assert.Equal(1, led.Value);
		Assert.True(led.Key(Keys.Right));
		Assert.True(led.Key(Keys.Up));
		led.Key(Keys.PageUp);
		Assert.Equal(5, led.Value);
		led.Key(Keys.Home);
		Assert.Equal(0, led.Value);
		Assert.True(led.Changes > 0);
	}

	[Fact]
	public void EndInBinaryLightsAllLamps()
	{
		InputLED led = new InputLED(100, 20, 4);
		led.Mode = LEDMode.Binary;
		led.KeyboardControl = true;
		led.Value = 2;
		// End in binary sets every bit: 2^4 - 1 = 15.
		led.Key(Keys.End);
		Assert.Equal(15, led.Value);
	}

	[Fact]
	public void MouseSetsTheLampUnderThePointer()
	{
		InputLED led = new InputLED(100, 20, 5);
		// With MouseControl off, both the press and the wheel are ignored.
		led.Press(50, 10);
		led.Wheel(120);
		Assert.Equal(0, led.Value);
		led.MouseControl = true;
		// Cells are 20 pixels wide, so x 50 is lamp 2 and lights lamps up to it, giving 3.
		// Dragging to x 90 gives 5, and the wheel steps by one in each direction.
		led.Press(50, 10);
		Assert.Equal(3, led.Value);
		led.Drag(90, 10);
		Assert.Equal(5, led.Value);
		led.Release(90, 10);
		led.Wheel(-120);
		Assert.Equal(4, led.Value);
		led.Wheel(120);
		Assert.Equal(5, led.Value);
		led.Direction = GALDALOR.Instruments.Common.DisplayDirection.Reverse;
		// Reverse counts cells from the right, so x 10 is the fifth lamp, leaving Value at 5, and
		// x 90 gives 1. The five changes are 0 to 3, 3 to 5, 5 to 4, 4 to 5 and 5 to 1.
		led.Press(10, 10);
		Assert.Equal(5, led.Value);
		led.Press(90, 10);
		Assert.Equal(1, led.Value);
		Assert.Equal(5, led.Changes);

		led.Mode = LEDMode.Binary;
		led.Direction = GALDALOR.Instruments.Common.DisplayDirection.Normal;
		led.Value = 0;
		// In binary, a press toggles the bit of the lamp under the pointer: x 30 is lamp 1, giving
		// 2. Dragging does not toggle, and a second press clears the bit.
		led.Press(30, 10);
		Assert.Equal(2, led.Value);
		led.Drag(70, 10);
		Assert.Equal(2, led.Value);
		led.Release(70, 10);
		led.Press(30, 10);
		Assert.Equal(0, led.Value);

		led.BorderType = GALDALOR.Instruments.Common.BevelTypeEnum.Solid;
		led.Direction = GALDALOR.Instruments.Common.DisplayDirection.Reverse;
		Draw.Paint(led);
		// With a solid border and Reverse, the test expects a press at the right edge, x 99, to
		// leave Value at 0.
		led.Press(99, 10);
		Assert.Equal(0, led.Value);
	}

	[Fact]
	public void PressOnAVerticalLEDPicksTheLampUnderThePointer()
	{
		InputLED led = new InputLED(20, 100, 5);
		led.MouseControl = true;
		// Vertical lamps run top to bottom, so y 90 is the fifth lamp (Value 5) and y 10 the first
		// (Value 1).
		led.Press(10, 90);
		Assert.Equal(5, led.Value);
		led.Press(10, 10);
		Assert.Equal(1, led.Value);
	}
}
