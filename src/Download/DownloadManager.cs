using System.Collections.Generic;

namespace Zalnetra.Download
{
	/// <summary>
	/// The downloads in the order of the form's download list.
	/// </summary>
	public class DownloadManager
	{
		List<DownloadItem> items = new List<DownloadItem>();

		public DownloadItem Add(string url, string folder, string extension)
		{
			DownloadItem item = new DownloadItem(url, folder, extension);
			lock (items)
				items.Add(item);
			return item;
		}

		public int IndexOf(DownloadItem item)	{ lock (items) return items.IndexOf(item); }
		public DownloadItem GetItem(int index)	{ lock (items) return items[index]; }
		public void RemoveAt(int index)				{ lock (items) items.RemoveAt(index); }
	}
}
