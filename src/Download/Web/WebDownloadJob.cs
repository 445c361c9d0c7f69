using System;
using System.IO;
using System.Net;
using System.Threading;
using Zalnetra.Core;

namespace Zalnetra.Download.Web
{
	/// <summary>
	/// Downloads one item off the UI thread into its folder and reports each new percentage to
	/// the form; a "Cancelled" status stops it and deletes the partial file.
	/// </summary>
	public class WebDownloadJob
	{
		AppController			app;
		DownloadItem			item;
		UiThread				ui		= new UiThread();

		internal WebDownloadJob(AppController app, DownloadItem item)
		{
			this.app	= app;
			this.item	= item;
			new Thread(Download) { IsBackground = true }.Start();
		}

		void Download()
		{
			string file		= item.GetFolder() + "\\" + item.GetTrack();
			string error	= null;
			long size		= 0;
			try
			{
				Directory.CreateDirectory(item.GetFolder());
				using (WebResponse response = WebRequest.Create(item.GetUrl()).GetResponse())
				using (Stream input = response.GetResponseStream())
				using (FileStream output = File.Create(file))
				{
					byte[] buffer = new byte[65536];
					int read, percent = 0;
					while (item.GetStatus() != "Cancelled" && (read = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, read);
						size += read;
						if (response.ContentLength > 0 && size * 100 / response.ContentLength != percent)
						{
							percent = (int)(size * 100 / response.ContentLength);
							item.SetProgress(percent, size);
							ui.Post(delegate { app.RegisterDownload(item); });
						}
					}
				}
			}
			catch (Exception e)
			{
				error = "Error: " + e.Message;
			}
			ui.Post(delegate { Finish(file, size, error); });
		}

		/// <summary>Runs on the UI thread, where a cancel is set, so the two cannot cross.</summary>
		void Finish(string file, long size, string error)
		{
			if (item.GetStatus() == "Cancelled")
				File.Delete(file);
			else if (error != null)
				item.SetStatus(error);
			else
			{
				item.SetProgress(100, size);
				item.SetStatus("Done");
			}
			app.RegisterDownload(item);
		}
	}
}
