/*
 * Tests the VideoWizard pages that the embedded Gecko browser loads after a media file is chosen,
 * and the profile the wizard stores when step five is reached. Generate runs ffmpeg to make a
 * short test file under Home. SelectInWizard switches to the normal tab, asks the converter to
 * show the file's info, and pumps the message loop until the browser leaves about:blank or the log
 * gets text. The asserted URL tails carry the length, container, codecs, resolution and aspect
 * read from the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Skybound.Gecko;
using Xunit;
using Zalnetra.Conversion.Audio;
using Zalnetra.Core;
using Zalnetra.Settings;
using Zalnetra.XML.RootTypes;

namespace Zalnetra.Tests
{
	public class WizardTests : TestSupport
	{
		string Generate(string name, string sources)
		{
			Directory.CreateDirectory(Home + "/EvteNor");
			// The wait matters because the file must be complete before the converter reads it.
			Process.Start(new ProcessStartInfo("ffmpeg", "-v error " + sources + " " + Home + "/EvteNor/" + name) { UseShellExecute = false }).WaitForExit();
			return Home + "\\EvteNor\\" + name;
		}

		static void SelectInWizard(MainForm form, string file)
		{
			GeckoWebBrowser browser = Field<GeckoWebBrowser>(form, "wizardBrowser");
			RichTextBox log = Field<RichTextBox>(form, "logBox");
			Field<TabControl>(form, "wizardModeTabs").SelectedTab = Field<TabPage>(form, "normalPage");
			Field<ConversionController>(form, "converter").ShowVideoInfo(file);
			// The loop runs at most 250 passes of 20 ms, about five seconds, and DoEvents lets the
			// form handle the navigation in the meantime.
			for (int i = 0; i < 250 && browser.Url.ToString() == "about:blank" && log.Text == ""; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		[Fact]
		public void InfoJobSendsTheFileValuesToStepTwo()
		{
			MainForm form = new MainForm(new string[0]);
			SelectInWizard(form, Generate("x.mp4", "-f lavfi -i testsrc=size=320x240:duration=1 -f lavfi -i sine=duration=1 -shortest"));
			string url = Field<GeckoWebBrowser>(form, "wizardBrowser").Url.ToString();
			Assert.Contains("/videowizard/normal/2.php?version=", url);
			// A one-second 320x240 clip gives a length of 1.000000 and an aspect of 4:3, since
			// 320:240 reduces to 4:3.
			Assert.EndsWith("&length=1.000000&con=mov,mp4,m4a,3gp,3g2,mj2&vco=h264&aco=aac&res=320x240&asp=4:3", url);
			form.Dispose();
		}

		[Fact]
		public void SkippedStepTwoGetsOnlyTheVersionAndLength()
		{
			MainForm form = new MainForm(new string[0]);
			Field<ComboBox>(form, "wizardStepsCombo").SelectedItem = "Skip Step 2";
			SelectInWizard(form, Generate("s.wav", "-f lavfi -i sine=duration=1"));
			string url = Field<GeckoWebBrowser>(form, "wizardBrowser").Url.ToString();
			Assert.Contains("/videowizard/normal/3.php?version=", url);
			// With step two skipped the page is 3.php, and only the length and the skip value
			// follow the version.
			Assert.EndsWith("&length=1.000000&skip=O", url);
			form.Dispose();
		}

		[Fact]
		public void AudioOnlyFileSendsEmptyVideoValues()
		{
			MainForm form = new MainForm(new string[0]);
			SelectInWizard(form, Generate("a.wav", "-f lavfi -i sine=duration=1"));
			// With no video stream the video codec and aspect are empty, and the resolution is
			// only the x separator.
			Assert.EndsWith("&con=wav&vco=&aco=pcm_s16le&res=x&asp=", Field<GeckoWebBrowser>(form, "wizardBrowser").Url.ToString());
			form.Dispose();
		}

		[Fact]
		public void UnreadableFileLeavesTheWizardAndLogs()
		{
			MainForm form = new MainForm(new string[0]);
			Directory.CreateDirectory(Home + "/EvteNor");
			File.WriteAllText(Home + "/EvteNor/bad.mp4", "not media");
			SelectInWizard(form, Home + "/EvteNor/bad.mp4");
			Assert.Equal("about:blank", Field<GeckoWebBrowser>(form, "wizardBrowser").Url.ToString());
			Assert.StartsWith("VideoInfo: ", Field<RichTextBox>(form, "logBox").Text);
			form.Dispose();
		}

		[Fact]
		public void StepFiveTitleMakesTheVideoWizardProfileMp3At192()
		{
			MainForm form = new MainForm(new string[0]);
			ComboBox devices = Field<ComboBox>(form, "deviceCombo");
			devices.SelectedIndex = 0;
			GeckoWebBrowser browser = Field<GeckoWebBrowser>(form, "wizardBrowser");
			browser.Navigate("http://www.audioconverter.example/videowizard/normal/5.php?version=2.0.0&af=mp3&aq=high");
			// Setting the title to step five's title is what stores the profile; af=mp3 and
			// aq=high in the URL become MP3 at 192.
			browser.DocumentTitle = "VideoWizard - Normal - 5";

			AppController app = Field<AppController>(Field<ConversionController>(form, "converter"), "app");
			string file = "Profiles\\" + DeviceCatalog.GetDeviceKey(devices.Text) + ".xml";
			AudioConversion stored = (AudioConversion)ProfileList.loadProfileList((string)Call(app, "getSettingsFullPath", file), file)["VideoWizard"];
			// The in-memory profile and the one reloaded from the file must agree.
			foreach (AudioConversion profile in new AudioConversion[] { app.GetProfile(DeviceCatalog.GetDeviceKey(devices.Text), "VideoWizard"), stored })
			{
				Assert.Equal("MP3", profile.GetFormat());
				Assert.Equal(192, profile.GetQuality());
			}
			form.Dispose();
		}

		[Fact]
		public void UnknownFormatAndQualityFallBackToMp3At128()
		{
			AppController app = new AppController(null);
			// Format and quality values the lookups do not match fall back to MP3 and 128.
			Assert.Equal("MP3", app.GetCodecName("aac", "m4a"));
			Assert.Equal("128", app.GetBitrateForQuality("m4a", "aac"));
		}
	}
}
