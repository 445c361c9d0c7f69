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

			ComboBox devices = Field<ComboBox>(form, "powerVideoCombo");
			Assert.Equal(DeviceCatalog.GetStaticNames().Length, devices.Items.Count);
			Assert.Contains("Xbox 360", Field<ComboBox>(form, "presetCombo").Items.Cast<object>());
			Assert.Equal(Home + "\\EvteNor\\Audio", Field<TextBox>(form, "defaultFolderBox").Text);
			Assert.Equal(Home + "\\EvteNor\\Downloads", Field<TextBox>(form, "outputPrefixBox").Text);
			form.Dispose();
		}
	}
}
