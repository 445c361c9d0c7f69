using System.Windows.Forms;

namespace Zalnetra
{
	public class LibraryStore : Form
	{
		public LibraryStore(Zalnetra.Core.ConversionController converter, string device, string profile, bool isNew, bool unused)
		{
		}

		public void AddFile(string item) { }
		public void AddPath(string item) { }
		public void AddFolder(string item) { }
		public void RemoveFile(string item) { }
		public void RemovePath(string item) { }
		public void RemoveFolder(string item) { }
	}
}
