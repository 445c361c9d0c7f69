using System;
using System.Windows.Forms;

namespace Zalnetra
{
	/// <summary>
	/// The first-run window: the user chooses the device and confirms. The choice is stored under
	/// the current-device id; closing the window enables the main window again.
	/// </summary>
	public class FileQueue : Form
	{
		readonly Zalnetra.Core.ConversionController converter;
		readonly ListBox devices = new ListBox { Dock = DockStyle.Fill };

		public FileQueue(Zalnetra.Core.ConversionController converter)
		{
			this.converter = converter;
			Text = "Choose Your Device";
			Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
			ok.Click += Confirm;
			Controls.AddRange(new Control[] { devices, ok });
			FormClosed += (s, e) => converter.SetFormEnabled(true);
		}

		/// <summary>Adds one device display name to the choices.</summary>
		public void AddDevice(string item)
		{
			devices.Items.Add(item);
		}

		/// <summary>Stores the chosen device and closes; with nothing chosen nothing happens.</summary>
		void Confirm(object sender, EventArgs e)
		{
			if (devices.SelectedItem == null)
				return;
			converter.ChooseDevice(converter.GetCurrentDevice(), converter.GetDeviceKey(devices.SelectedItem.ToString()), "VideoWizard");
			Close();
		}
	}
}
