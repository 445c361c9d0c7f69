/*
 * Checks the first start and the per-user settings. The first MainForm copies default profiles
 * into the user settings folder, creates the download folder and keeps itself disabled behind a
 * device-picking FileQueue form. The other tests call AppController members, some of them private
 * ones reached by name, to check file copying, the settings path and device updates saved to
 * Device.xml.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Core;
using Zalnetra.Settings;
using Zalnetra.XML.RootTypes;

namespace Zalnetra.Tests
{
	public class FirstRunTests : TestSupport
	{
		static AppController App(MainForm form)
		{
			return Field<AppController>(Field<ConversionController>(form, "converter"), "app");
		}

		[Fact]
		public void FirstRunStoresTheChosenDeviceAndTheNextStartShowsIt()
		{
			MainForm form = new MainForm(new string[0]);
			form.Show();
			Assert.True(File.Exists(UserSettings + "/Profiles/Wii.xml"));
			Assert.True(Directory.Exists(Home + "/EvteNor/Downloads"));
			Assert.False(form.Enabled);
			FileQueue queue = Field<FileQueue>(Field<ConversionController>(form, "converter"), "firstRunForm");
			ListBox devices = Field<ListBox>(queue, "devices");
			Assert.Equal(Field<ComboBox>(form, "deviceCombo").Items.Cast<object>(), devices.Items.Cast<object>());

			// Confirming with no device chosen keeps the dialog open. After a device is chosen, it
			// closes, enables the main form and stores the short device name PSP.
			Click(queue, "Confirm");
			Assert.True(queue.Visible);
			devices.SelectedItem = "PSP (PlayStation Portable)";
			Click(queue, "Confirm");
			Assert.False(queue.Visible);
			Assert.True(form.Enabled);
			Assert.Equal("PSP (PlayStation Portable)", Field<ComboBox>(form, "deviceCombo").Text);
			Assert.Equal("PSP", ((DeviceSettings)DeviceList.loadDeviceList(UserSettings, "Settings\\Device.xml")[""]).GetDevice());
			form.Dispose();

			// A second start finds the stored device, skips the dialog and shows that device in
			// all three device combos.
			MainForm again = new MainForm(new string[0]);
			again.Show();
			Assert.True(again.Enabled);
			foreach (string combo in new[] { "deviceCombo", "powerDeviceCombo", "profileDeviceCombo" })
				Assert.Equal("PSP (PlayStation Portable)", Field<ComboBox>(again, combo).Text);
			again.Dispose();
		}

		[Fact]
		public void MoveDeviceNeverOverwritesAPerUserFile()
		{
			MainForm form = new MainForm(new string[0]);
			File.WriteAllText(UserSettings + "/Profiles/PSP.xml", "mine");
			File.Delete(UserSettings + "/Profiles/Wii.xml");
			// Copying keeps an existing per-user file and restores only the missing one.
			Call(App(form), "copyUserFiles");
			Assert.Equal("mine", File.ReadAllText(UserSettings + "/Profiles/PSP.xml"));
			Assert.True(File.Exists(UserSettings + "/Profiles/Wii.xml"));
			form.Dispose();
		}

		[Fact]
		public void SettingsPathPrefersThePerUserCopy()
		{
			MainForm form = new MainForm(new string[0]);
			// The returned path is the folder that holds the settings file: the user folder while
			// a per-user copy exists, and the install folder otherwise.
			Assert.Equal(UserSettings + "/", ((string)Call(App(form), "getSettingsFullPath", "Settings\\Program.xml")).Replace('\\', '/'));
			File.Delete(UserSettings + "/Settings/Program.xml");
			Assert.Equal(form.GetInstallFolder(), Call(App(form), "getSettingsFullPath", "Settings\\Program.xml"));
			form.Dispose();
		}

		[Fact]
		public void UpdateDeviceUpdatesAKnownIdAndAddsAnUnknownOne()
		{
			MainForm form = new MainForm(new string[0]);
			// Updating an existing id changes its profile, and a new id adds a second entry,
			// giving two in all.
			App(form).UpdateDevice("", "Wii", "High Quality");
			App(form).UpdateDevice("abc", "Wii", "VideoWizard");
			Hashtable saved = DeviceList.loadDeviceList(UserSettings, "Settings\\Device.xml");
			Assert.Equal(2, saved.Count);
			Assert.Equal("High Quality", ((DeviceSettings)saved[""]).GetProfile());
			Assert.Equal("Wii", ((DeviceSettings)saved["abc"]).GetDevice());
			form.Dispose();
		}
	}
}
