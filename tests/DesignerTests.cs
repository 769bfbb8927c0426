/*
 * Checks the LED on a WinForms design surface. The first test checks that its designer hides
 * properties the control does not use. The second serializes a sited LED to CodeDom statements,
 * matches the Styles.Create and LEDs.UpdateItem calls in the generated C#, and deserializes them
 * under a fresh host into a copy with the same lamps and styles. Each test builds its own host
 * with NewHost. Serialization runs inside InSession, which supplies the session, the provider and
 * the type lookup that a designer loader would.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Instruments.LED;
using Xunit;

public class DesignerTests
{
	/// <summary>
	/// Returns the host of a new design surface whose root is a Form. Components created through it
	/// are sited, so designers and CodeDom serializers apply to them.
	/// </summary>
	static IDesignerHost NewHost()
	{
		return (IDesignerHost)new DesignSurface(typeof(Form)).GetService(typeof(IDesignerHost));
	}

	/// <summary>
	/// Runs action in a serialization session of the host, with the CodeDom provider registered
	/// and type names resolved from the loaded assemblies, as a designer loader does.
	/// </summary>
	static void InSession(IDesignerHost host, Action<DesignerSerializationManager, CodeDomSerializer> action)
	{
		// The handler answers a failed type lookup with the first loaded assembly that defines the
		// name, so type names written into the statements resolve when they are read back.
		ResolveEventHandler resolve = (sender, e) => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetType(e.Name) != null);
		AppDomain.CurrentDomain.TypeResolve += resolve;
		DesignerSerializationManager manager = new DesignerSerializationManager(host);
		using(manager.CreateSession())
		{
			// The CodeDom serialization provider is not public, so it is found by name and created
			// with nonPublic set to true. Registering it lets GetSerializer return a
			// CodeDomSerializer for LED.
			Type provider = typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider");
			((IDesignerSerializationManager)manager).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(provider, true));
			action(manager, (CodeDomSerializer)manager.GetSerializer(typeof(LED), typeof(CodeDomSerializer)));
			// Errors holds the problems serializers reported during the session, so any reported
			// problem fails the test.
			Assert.Empty(manager.Errors);
		}
		AppDomain.CurrentDomain.TypeResolve -= resolve;
	}

	/// <summary>
	/// Creating the LED through the host attaches LEDDesigner, whose filtering shows in
	/// TypeDescriptor: Enabled, Text, Font and the like must be gone while Value, NumLeds and
	/// Styles stay.
	/// </summary>
	[Fact]
	public void DesignerHidesTheUnusedProperties()
	{
		IDesignerHost host = NewHost();
		LED led = (LED)host.CreateComponent(typeof(LED));
		Assert.IsType<LEDDesigner>(host.GetDesigner(led));
		string[] names = TypeDescriptor.GetProperties(led).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
		Assert.Empty(names.Intersect(new[] {"Enabled", "BackgroundImage", "Text", "ForeColor", "RightToLeft", "Font"}));
		Assert.Subset(names.ToHashSet(), new[] {"Value", "NumLeds", "Styles"}.ToHashSet());
	}

	[Fact]
	public void SerializerWritesStylesAndLampStylesThatRebuildTheLED()
	{
		IDesignerHost host = NewHost();
		LED led = (LED)host.CreateComponent(typeof(LED), "led1");
		led.NumLeds = 3;
		// The paint comes before Green is created. The generated code is then expected to hold a
		// red Style1 that this test never creates.
		Draw.Paint(led);
		led.Styles.Create("Green", "[none]", "[none]", Color.Lime, Color.DarkGreen, LEDShapeStyle.Rectangle);
		// Lamp 1 of 3 takes Green, while lamps 0 and 2 keep Style1, so the rebuilt copy must read
		// Style1, Green, Style1.
		led.LEDs.UpdateItem(1, "Green");
		object code = null;
		// The statements refer to this.led1, the name given to CreateComponent.
		InSession(host, (manager, serializer) => code = serializer.Serialize(manager, led));

		StringWriter text = new StringWriter();
		foreach(CodeStatement statement in (CodeStatementCollection)code)
			new Microsoft.CSharp.CSharpCodeProvider().GenerateCodeFromStatement(statement, text, new CodeGeneratorOptions());
		Assert.Contains("this.led1.Styles.Create(\"Style1\", \"[none]\", \"[none]\", System.Drawing.Color.Red", text.ToString());
		Assert.Contains("this.led1.Styles.Create(\"Green\", \"[none]\", \"[none]\", System.Drawing.Color.Lime", text.ToString());
		Assert.Contains("this.led1.LEDs.UpdateItem(1, \"Green\");", text.ToString());

		LED copy = null;
		// A fresh host reads the same statements, so the copy gets nothing from the first LED
		// apart from the code.
		InSession(NewHost(), (manager, serializer) => copy = (LED)serializer.Deserialize(manager, code));
		Assert.Equal(3, copy.NumLeds);
		Assert.Equal(new[] {"Style1", "Green"}, copy.Styles.Cast<LEDStyle>().Select(s => s.GetName()));
		// Checks that Create arguments past the name, here the off colour, survive the round trip.
		Assert.Equal(Color.DarkGreen, copy.Styles["Green"].OffColor);
		Assert.Equal(new[] {"Style1", "Green", "Style1"}, copy.LEDs.Cast<Segment>().Select(s => s.StyleID));
	}
}
