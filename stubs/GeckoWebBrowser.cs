// Stand-in for the embedded Gecko browser (a renderer, not rebuilt here). It fetches nothing and
// draws nothing: it keeps the address and a back/forward history, starts at about:blank, reports a
// navigation before it happens (Navigating, cancelable), and lets the page's side set the document
// title, which raises DocumentTitleChanged as a loaded page would.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Skybound.Gecko
{
	public class GeckoNavigatingEventArgs : CancelEventArgs
	{
		public readonly Uri Uri;
		public GeckoNavigatingEventArgs(Uri uri) { Uri = uri; }
	}

	public class GeckoWebBrowser : Control
	{
		readonly List<Uri> history = new List<Uri> { new Uri("about:blank") };
		int position;
		string documentTitle = "";

		public event EventHandler DocumentTitleChanged;
		public event EventHandler<GeckoNavigatingEventArgs> Navigating;

		public Uri Url { get { return history[position]; } }

		public string DocumentTitle
		{
			get { return documentTitle; }
			set { documentTitle = value; if (DocumentTitleChanged != null) DocumentTitleChanged(this, EventArgs.Empty); }
		}

		public void Navigate(string url)
		{
			GeckoNavigatingEventArgs e = new GeckoNavigatingEventArgs(new Uri(url));
			if (Navigating != null) Navigating(this, e);
			if (e.Cancel) return;
			history.RemoveRange(position + 1, history.Count - position - 1);
			history.Add(e.Uri);
			position++;
		}

		public bool GoBack() { if (position == 0) return false; position--; return true; }

		public bool GoForward() { if (position == history.Count - 1) return false; position++; return true; }

		public new void Refresh() { }
	}
}

// The embedded browser's second namespace, named by MainForm.Callbacks.cs.
namespace Gecko { }
