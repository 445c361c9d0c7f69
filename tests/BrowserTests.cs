/*
 * Checks how the main form reacts to its embedded Gecko browsers and its toolbar. Page titles act
 * as commands that navigate, switch tabs or hand an address to the desktop, and toolbar buttons
 * choose tabs. Each test builds a fresh MainForm, reaches its private controls by field name,
 * drives them and disposes the form.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Skybound.Gecko;
using Xunit;

namespace Zalnetra.Tests
{
	public class BrowserTests : TestSupport
	{
		[Fact]
		public void PageTitlesAndButtonsSwitchTabsAndPages()
		{
			MainForm form = new MainForm(new string[0]);
			form.Show();
			GeckoWebBrowser main = Field<GeckoWebBrowser>(form, "mainBrowser");
			GeckoWebBrowser help = Field<GeckoWebBrowser>(form, "loadingBrowser");
			TabControl tabs = Field<TabControl>(form, "mainTabs");
			TabControl convertTabs = Field<TabControl>(form, "convertTabs");
			// For a version V, the start address is
			// .../audioconverter2/V/start/index.php?version=V, and the help address differs only
			// in the /help segment.
			string site = "http://www.converterhome.example/software/audioconverter2/" + form.GetVersion();
			string page = "/index.php?version=" + form.GetVersion();
			Assert.Equal(site + "/start" + page, main.Url.ToString());
			// The main browser stays hidden until its first page title arrives.
			Assert.False(main.Visible);

			main.DocumentTitle = "Zenromex Converter";
			Assert.True(main.Visible);
			Click(form, "ShowHelp");
			Assert.Equal(site + "/help" + page, main.Url.ToString());
			Click(form, "NavigateMainBack");
			Assert.Equal(site + "/start" + page, main.Url.ToString());
			Click(form, "NavigateMainForward");
			Assert.Equal(site + "/help" + page, main.Url.ToString());

			// A Go: title switches to the convert tab's wizard page. The loading browser's
			// Interstitial title then hides Home and shows the loading tab, and its
			// Close:ConvertProgress title undoes both, opens the progress page and blanks that
			// browser.
			main.DocumentTitle = "Go:ConvertAudioFile";
			Assert.Same(Field<TabPage>(form, "convertPage"), tabs.SelectedTab);
			Assert.Same(Field<TabPage>(form, "wizardPage"), convertTabs.SelectedTab);
			help.DocumentTitle = "Interstitial";
			Assert.False(Field<ToolStripButton>(form, "homeButton").Available);
			Assert.Same(Field<TabPage>(form, "loadingTab"), tabs.SelectedTab);
			help.DocumentTitle = "Close:ConvertProgress";
			Assert.True(Field<ToolStripButton>(form, "homeButton").Available);
			Assert.Same(Field<TabPage>(form, "convertPage"), tabs.SelectedTab);
			Assert.Same(Field<TabPage>(form, "progressPage"), convertTabs.SelectedTab);
			Assert.Equal("about:blank", help.Url.ToString());

			// A Redirect: title navigates the main browser to the rest of the title.
			main.DocumentTitle = "Redirect:about:blank";
			Assert.Equal("about:blank", main.Url.ToString());
			Click(form, "OpenStartPage");
			Assert.Equal(site + "/start" + page, main.Url.ToString());
			form.Dispose();
		}

		[Fact]
		public void RedirectExHandsOnlyWebAddressesToTheDesktop()
		{
			MainForm form = new MainForm(new string[0]);
			GeckoWebBrowser main = Field<GeckoWebBrowser>(form, "mainBrowser");
			// A non-web address is ignored and leaves the browser blank. A web address reaches
			// Process.Start, and its failure under Mono shows that the handoff was attempted.
			main.DocumentTitle = "RedirectEx:ftp://x";
			Assert.Equal("about:blank", main.Url.ToString());
			// Mono here has no opener for an address: Process.Start throws.
			Assert.Throws<Win32Exception>(() => main.DocumentTitle = "RedirectEx:http://www.projectsite.example/");
			form.Dispose();
		}

		[Fact]
		public void EachToolbarButtonShowsItsTabWithOnlyItsToggleChecked()
		{
			MainForm form = new MainForm(new string[0]);
			string[] buttons = { "homeButton", "convertToolButton", "fileManagerToolButton", "settingsToolButton", "helpToolButton" };
			// Home and Help both lead to the browser tab, so the pages array lists it twice.
			string[] pages = { "browserTab", "convertPage", "fileManagerTab", "settingsTab", "browserTab" };
			for (int i = 0; i < buttons.Length; i++)
			{
				Field<ToolStripButton>(form, buttons[i]).PerformClick();
				Assert.Same(Field<TabPage>(form, pages[i]), Field<TabControl>(form, "mainTabs").SelectedTab);
				// After each click, only the clicked toggle may remain checked.
				Assert.Equal(new[] { buttons[i] }, buttons.Where(b => Field<ToolStripButton>(form, b).Checked));
			}
			form.Dispose();
		}
	}
}
