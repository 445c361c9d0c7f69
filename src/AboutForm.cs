using System.Windows.Forms;

namespace Zalnetra
{
	/// <summary>
	/// The about window: the program's name and version. Closing it enables the main window again.
	/// </summary>
	public class AboutForm : Form
	{
		public AboutForm(Zalnetra.Core.ConversionController converter)
		{
			Text = "About";
			Button close = new Button { Text = "Close", Dock = DockStyle.Bottom };
			close.Click += (s, e) => Close();
			Controls.AddRange(new Control[] { new Label { Text = "Audio Converter " + converter.GetMainForm().GetVersion(), Dock = DockStyle.Fill }, close });
			FormClosed += (s, e) => converter.SetFormEnabled(true);
		}
	}
}
