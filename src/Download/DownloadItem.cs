using System;

namespace Zalnetra.Download
{
	/// <summary>
	/// One download: where it comes from, the file it goes to and how far it got. The getters
	/// give the download list's columns.
	/// </summary>
	public class DownloadItem
	{
		string url;
		string folder;
		string extension;
		string status		= "Downloading...";
		int percent;
		long size;

		public DownloadItem(string url, string folder, string extension)
		{
			this.url		= url;
			this.folder		= folder;
			this.extension	= extension;
		}

		public string GetUrl()			{ return url; }
		public string GetFolder()		{ return folder; }
		public string GetStatus()		{ return status; }
		public void SetStatus(string value)	{ status = value; }
		public void SetProgress(int percent, long size)	{ this.percent = percent; this.size = size; }

		/// <summary>The bare file name, taken from the address.</summary>
		public string GetTrack()
		{
			string[] segments = new Uri(url).Segments;
			return Uri.UnescapeDataString(segments[segments.Length - 1]);
		}

		public string GetArtist()		{ return url; }
		public string GetAlbum()		{ return folder; }
		public string GetDate()			{ return status; }
		public string GetPercent()		{ return percent + "%"; }
		public string GetSize()			{ return size + " bytes"; }
		public string GetFileType()		{ return extension; }
	}
}
