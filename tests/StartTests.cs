/*
 * Covers what a freshly built MainForm shows and how DeviceCatalog maps device keys to display
 * names. The default folders sit under Home, and the power device combo lists every key in the
 * catalog. A command-line argument made of a dash and a key selects that device from a Device.xml
 * written beforehand.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Settings;

namespace Zalnetra.Tests
{
	public class StartTests : TestSupport
	{
		[Fact]
		public void MainFormListsTheShippedDevicesAndStoredFolders()
		{
			MainForm form = new MainForm(new string[0]);

			ComboBox devices = Field<ComboBox>(form, "powerDeviceCombo");
			Assert.Equal(DeviceCatalog.GetDeviceKeys().Length, devices.Items.Count);
			Assert.Contains("Xbox 360", Field<ComboBox>(form, "deviceCombo").Items.Cast<object>());
			Assert.Equal(Home + "\\EvteNor\\Audio", Field<TextBox>(form, "audioFolderBox").Text);
			Assert.Equal(Home + "\\EvteNor\\Downloads", Field<TextBox>(form, "downloadFolderBox").Text);
			form.Dispose();
		}

		[Fact]
		public void DeviceKeysAndDisplayNamesMapBothWays()
		{
			Assert.Equal("PS3 (PlayStation 3)", DeviceCatalog.GetDisplayName("PS3"));
			Assert.Equal("PS3", DeviceCatalog.GetDeviceKey("PS3 (PlayStation 3)"));
			// A name the catalog does not know passes through unchanged in both directions.
			Assert.Equal("Toaster", DeviceCatalog.GetDeviceKey("Toaster"));
			Assert.Equal("Toaster", DeviceCatalog.GetDisplayName("Toaster"));
		}

		[Fact]
		public void AnEntryWithoutNameOrProfileShowsItsKeyAndVideoWizard()
		{
			Directory.CreateDirectory(UserSettings + "/Settings");
			File.WriteAllText(UserSettings + "/Settings/Device.xml",
				"<ArrayOfDeviceSettings><DeviceSettings><Id>PS3</Id><Name /><Icon /></DeviceSettings></ArrayOfDeviceSettings>");
			MainForm form = new MainForm(new string[] { "-PS3" });

			Assert.Equal("PS3 (PlayStation 3)", Field<ComboBox>(form, "deviceCombo").Text);
			Assert.Equal("VideoWizard", Field<ComboBox>(form, "defaultProfileCombo").Text);
			form.Dispose();
		}
	}
}
