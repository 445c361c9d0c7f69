using System.Windows.Forms;

namespace Zalnetra
{
	public class FileQueue : Form
	{
		public FileQueue(Zalnetra.Core.ConversionController converter)
		{
		}

		public void Enqueue(string item)
		{
		}
	}
}
