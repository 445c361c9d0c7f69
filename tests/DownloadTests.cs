/*
 * Runs downloads against a local HttpListener. Navigating the main browser to a served address
 * adds a row to the form's download list, where columns 0, 3 and 4 hold the name, status and
 * percent. Serve picks a free port, fills data with seeded random bytes and answers each request
 * on its own thread, while Until pumps the message loop as it polls. The last test uses
 * DownloadManager directly, with no form or server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Skybound.Gecko;
using Xunit;
using Zalnetra.Download;

namespace Zalnetra.Tests
{
	public class DownloadTests : TestSupport
	{
		readonly byte[] data = new byte[400000];
		string root;
		bool clientLeft;

		/// <summary>Serves data at any address, slowly under /slow, and 404 under /missing.</summary>
		HttpListener Serve()
		{
			// A fixed seed makes the 400000 bytes the same on every run.
			new Random(8).NextBytes(data);
			// Binding to port 0 lets the system pick a free port, which is read and then released
			// for HttpListener to use.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(root);
			server.Start();
			new Thread(() =>
			{
				while (server.IsListening)
				{
					HttpListenerContext c;
					// GetContext throws once the server is stopped or disposed, and that ends this
					// loop.
					try { c = server.GetContext(); } catch (Exception) { return; }
					new Thread(() => Answer(c)).Start();
				}
			}) { IsBackground = true }.Start();
			return server;
		}

		void Answer(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath;
			// A write that fails because the client closed the connection sets clientLeft, which
			// the cancel test waits for.
			try
			{
				if (path.StartsWith("/missing"))
					c.Response.StatusCode = 404;
				else
				{
					c.Response.ContentLength64 = data.Length;
					// 400000 bytes in 4000-byte chunks makes 100 writes. Under /slow each write
					// waits 50 ms, about five seconds in all, which leaves time to cancel midway.
					for (int i = 0; i < data.Length; i += 4000)
					{
						c.Response.OutputStream.Write(data, i, 4000);
						if (path.StartsWith("/slow")) Thread.Sleep(50);
					}
				}
				c.Response.Close();
			}
			catch (Exception) { clientLeft = true; }
		}

		static void Until(Func<bool> done)
		{
			// Returns after 20 seconds even if done is still false, so callers must assert the
			// outcome themselves.
			for (DateTime end = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
		}

		MainForm Open(string file, out ListView rows)
		{
			MainForm form = new MainForm(new string[0]);
			rows = Field<ListView>(form, "downloadList");
			Field<GeckoWebBrowser>(form, "mainBrowser").Navigate(root + file);
			return form;
		}

		string Cell(ListView rows, int column)
		{
			return rows.Items[0].SubItems[column].Text;
		}

		[Fact]
		public void ALinkOpenedInTheBrowserIsDownloadedIntoTheDownloadFolder()
		{
			using (Serve())
			{
				ListView rows;
				MainForm form = Open("song.mp3", out rows);
				Until(() => Cell(rows, 3) != "Downloading...");
				Assert.Equal(new[] { "song.mp3", "Done", "100%" }, new[] { Cell(rows, 0), Cell(rows, 3), Cell(rows, 4) });
				Assert.Equal(data, File.ReadAllBytes(Home + "/EvteNor/Downloads/song.mp3"));
				form.Dispose();
			}
		}

		[Fact]
		public void CancellingMidwayStopsTheTransferAndDeletesThePartialFile()
		{
			using (Serve())
			{
				ListView rows;
				MainForm form = Open("slow.wav", out rows);
				// Waits for the first progress so the cancel arrives mid-transfer.
				Until(() => Cell(rows, 4) != "0%");
				// Mono keeps a selection only in a list that has its window.
				Assert.NotEqual(IntPtr.Zero, rows.Handle);
				rows.Items[0].Selected = true;
				Click(form, "CancelDownloadItem");
				string file = Home + "/EvteNor/Downloads/slow.wav";
				// Cancelling must both break the server's transfer and delete the partial file.
				Until(() => clientLeft && !File.Exists(file));
				Assert.True(clientLeft && !File.Exists(file));
				Assert.Equal("Cancelled", Cell(rows, 3));
				form.Dispose();
			}
		}

		[Fact]
		public void RemoveFinishedTakesAFinishedRowBehindARunningOne()
		{
			using (Serve())
			{
				ListView rows;
				MainForm form = Open("slow.wav", out rows);
				Field<GeckoWebBrowser>(form, "mainBrowser").Navigate(root + "song.mp3");
				// The fast file finishes while the slow one is still running, so the removal must
				// skip the running row.
				Until(() => rows.Items.Count == 2 && rows.Items[1].SubItems[3].Text == "Done");
				Click(form, "RemoveFinishedDownloads");
				Assert.Equal(new[] { "slow.wav", "Downloading..." }, new[] { Cell(rows, 0), Cell(rows, 3) });
				Assert.Single(rows.Items);
				Until(() => Cell(rows, 3) != "Downloading...");
				Assert.Equal("100%", Cell(rows, 4));
				form.Dispose();
			}
		}

		[Fact]
		public void AMissingFileEndsItsRowWithAnError()
		{
			using (Serve())
			{
				ListView rows;
				MainForm form = Open("missing.m4a", out rows);
				Until(() => Cell(rows, 3) != "Downloading...");
				Assert.Contains("404", Cell(rows, 3));
				form.Dispose();
			}
		}

		[Fact]
		public void AfterARemovalTheLaterItemsMoveUpOneIndex()
		{
			DownloadManager manager = new DownloadManager();
			DownloadItem first = manager.Add("http://127.0.0.1/a.mp3", Home, ".mp3");
			DownloadItem second = manager.Add("http://127.0.0.1/b.mp3", Home, ".mp3");
			manager.RemoveAt(0);
			// A removed item is no longer found, and later items shift down by one index.
			Assert.Equal(-1, manager.IndexOf(first));
			Assert.Equal(0, manager.IndexOf(second));
			Assert.Same(second, manager.GetItem(0));
		}
	}
}
