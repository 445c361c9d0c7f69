/*
 * Checks that settings saved from MainForm survive a restart, that the window layout is restored,
 * and that a refused length value leaves the stored settings untouched. Each test builds a form,
 * sets controls by name, fires a handler, disposes the form and builds a new one. Because of this,
 * the asserted values can only come from what was written out. One test adds a profile straight
 * into the controller's profile table, to show that the power profile combo matches on the whole
 * device key.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Conversion.Audio;
using Zalnetra.Core;

namespace Zalnetra.Tests
{
	public class SettingsTests : TestSupport
	{
		[Fact]
		public void SavedSettingsShowAfterARestart()
		{
			MainForm form = new MainForm(new string[0]);
			Field<ComboBox>(form, "deviceCombo").SelectedItem = "Xbox 360";
			Field<ComboBox>(form, "defaultProfileCombo").SelectedItem = "WMA Standard";
			Field<TextBox>(form, "audioFolderBox").Text = Home + "/music";
			Field<TextBox>(form, "outputFolderBox").Text = Home + "/player";
			Field<CheckBox>(form, "limitLengthCheck").Checked = true;
			Field<TextBox>(form, "lengthBox").Text = "30";
			Field<CheckBox>(form, "overwriteFilesCheck").Checked = true;
			Field<ComboBox>(form, "wizardModeCombo").SelectedItem = "Power";
			Click(form, "SaveSettings");
			form.Dispose();

			form = new MainForm(new string[0]);
			Assert.Equal("Xbox 360", Field<ComboBox>(form, "deviceCombo").Text);
			Assert.Equal("WMA Standard", Field<ComboBox>(form, "defaultProfileCombo").Text);
			Assert.Equal(Home + "/music", Field<TextBox>(form, "audioFolderBox").Text);
			Assert.Equal(Home + "/player", Field<TextBox>(form, "outputFolderBox").Text);
			Assert.Equal("30", Field<TextBox>(form, "lengthBox").Text);
			Assert.True(Field<CheckBox>(form, "overwriteFilesCheck").Checked);
			Assert.Equal("Power", Field<ComboBox>(form, "wizardModeCombo").Text);
			form.Dispose();
		}

		[Fact]
		public void ProfilesAreListedForTheWholeDeviceKeyOnly()
		{
			MainForm form = new MainForm(new string[0]);
			AppController app = Field<AppController>(Field<ConversionController>(form, "converter"), "app");
			// The extra entry's key is not the selected device's key, so its profile Other must
			// stay out of the list of three shipped profiles.
			Field<Hashtable>(app, "profileHolder").Add("PhoneX|Other", new AudioConversion());
			ComboBox profiles = Field<ComboBox>(form, "powerProfileCombo");

			Field<ComboBox>(form, "powerDeviceCombo").SelectedItem = "Mobile Phone";
			Assert.Equal(new[] { "Music", "VideoWizard", "Voice" }, profiles.Items.Cast<string>());
			form.Dispose();
		}

		[Fact]
		public void WindowLayoutMarkerKeepsTheStoredPlace()
		{
			MainForm form = new MainForm(new string[0]);
			ConversionController converter = Field<ConversionController>(form, "converter");
			converter.SaveWindowLayout(10, 20, 900, 700, 300);
			// The -32000 position acts as a marker: the position and size from the first call are
			// kept, while the column width 250 from this call is still saved.
			converter.SaveWindowLayout(-32000, -32000, 160, 28, 250);
			form.Dispose();

			form = new MainForm(new string[0]);
			// Top comes back as the first argument, 10, and Left as the second, 20.
			Assert.Equal(new[] { 10, 20, 900, 700, 250 }, new[] { form.Top, form.Left, form.Width, form.Height, Field<ColumnHeader>(form, "fileNameColumn").Width });
			form.Dispose();
		}

		[Fact]
		public void SaveKeepsTheWindowWhereTheUserPutIt()
		{
			MainForm form = new MainForm(new string[0]);
			form.SetBounds(30, 40, 700, 500);
			Field<ColumnHeader>(form, "fileNameColumn").Width = 222;
			Click(form, "SaveSettings");
			// SetBounds takes x and then y, so Left is 30 and Top is 40; saving must neither move
			// the window nor reset the column.
			Assert.Equal(new[] { 40, 30, 700, 500, 222 }, new[] { form.Top, form.Left, form.Width, form.Height, Field<ColumnHeader>(form, "fileNameColumn").Width });
			form.Dispose();

			form = new MainForm(new string[0]);
			Assert.Equal(new[] { 40, 30, 700, 500 }, new[] { form.Top, form.Left, form.Width, form.Height });
			form.Dispose();
		}

		[Fact]
		public void ARefusedLengthChangesNoSetting()
		{
			MainForm form = new MainForm(new string[0]);
			Field<TextBox>(form, "audioFolderBox").Text = Home + "/music";
			Field<CheckBox>(form, "limitLengthCheck").Checked = true;
			Field<TextBox>(form, "lengthBox").Text = "abc";
			// The non-numeric length makes the save handler fail with a wrapped FormatException,
			// and the folder entered beforehand must not have reached the stored output settings.
			Assert.IsType<FormatException>(Assert.ThrowsAny<Exception>(() => Click(form, "SaveSettings")).InnerException);
			AppController app = Field<AppController>(Field<ConversionController>(form, "converter"), "app");
			Assert.NotEqual(Home + "/music", app.GetProgramSettings().GetOutputOptions().GetOutputSettings().GetOutputName());
			form.Dispose();
		}

		[Fact]
		public void AnEmptyLengthIsStoredAsZero()
		{
			MainForm form = new MainForm(new string[0]);
			Field<CheckBox>(form, "limitLengthCheck").Checked = true;
			// An empty lengthBox with limiting turned on is stored as zero, so it reads back as 0
			// after the restart.
			Click(form, "SaveConfiguration");
			form.Dispose();

			form = new MainForm(new string[0]);
			Assert.Equal("0", Field<TextBox>(form, "lengthBox").Text);
			form.Dispose();
		}
	}
}
