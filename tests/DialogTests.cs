/*
 * Opens the configuration dialog on the LED's Styles property with ElipseConfigEditor, through
 * EditorHost, which runs the callback once the form is shown and then closes it. Inside, the test
 * checks the top nodes, runs the tree commands and checks that lamp nodes follow NumLeds. After
 * the dialog closes, it checks that they stop following.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Instruments.Common;
using GALDALOR.Instruments.LED;
using Xunit;

public class DialogTests
{
	[Fact]
	public void DialogEditsStylesAndLampsAndRefusesAStyleOnTheLamps()
	{
		LED led = Draw.Make(100, 20, 4);
		Draw.Paint(led);
		led.Styles.Create("Green", "[none]", "[none]", Color.Lime, Color.DarkGreen, LEDShapeStyle.Rectangle);
		TreeNode styles = null, lamps = null;
		new EditorHost(led, "Styles", form =>
		{
			UIConfigDialog dlg = (UIConfigDialog)form;
			TreeNodeCollection nodes = dlg._tree.Nodes;
			Assert.Equal(new[] {"Control", "Styles", "LED"}, nodes.Cast<TreeNode>().Select(n => n.Text));
			styles = nodes[1];
			lamps = nodes[2];
			Assert.Equal(2, styles.Nodes.Count);
			// Two styles: the one present after painting, and Green.
			Assert.Equal(4, lamps.Nodes.Count);

			dlg._tree.SelectedNode = lamps.Nodes[2];
			Assert.Same(led.LEDs[2], dlg._grid.SelectedObject);
			dlg._tree.SelectedNode = lamps;
			// Add on the lamps node makes a fifth lamp and selects its node, which is why the
			// Delete straight after removes that same lamp.
			dlg.Command("Add");
			Assert.Equal(5, led.NumLeds);
			Assert.Equal(5, lamps.Nodes.Count);
			dlg.Command("Delete");
			Assert.Equal(4, led.NumLeds);
			Assert.Equal(4, lamps.Nodes.Count);

			dlg._tree.SelectedNode = styles.Nodes[1];
			dlg.Command("Copy");
			// A copied style pasted onto the lamps node is expected to leave the lamp count at 4.
			dlg._tree.SelectedNode = lamps;
			dlg.Command("Paste");
			Assert.Equal(4, led.NumLeds);
			dlg._tree.SelectedNode = styles;
			// Pasted on the styles node, the copy of Green gets the free name Green1 and keeps
			// Green's colours.
			dlg.Command("Paste");
			Assert.Equal(3, led.Styles.Count);
			Assert.Equal("Green1", led.Styles[2].GetName());
			Assert.Equal(Color.Lime, led.Styles[2].OnColor);
			Assert.Equal(3, styles.Nodes.Count);

			led.NumLeds = 6;
			Assert.Equal(6, lamps.Nodes.Count);
			led.NumLeds = 2;
			Assert.Equal(new[] {"LED", "LED1"}, lamps.Nodes.Cast<TreeNode>().Select(n => n.Text));
		}).Edit(new ElipseConfigEditor());

		// OnFormClosed cleared each collection's link to the dialog, so this change no longer
		// reaches the tree, which keeps its 2 nodes.
		led.NumLeds = 3;
		Assert.Equal(2, lamps.Nodes.Count);
	}
}
