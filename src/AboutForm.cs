using System.Windows.Forms;

namespace Zalnetra
{
	public class AboutForm : Form
	{
		public AboutForm(Zalnetra.Core.ConversionController converter)
		{
		}
	}
}
