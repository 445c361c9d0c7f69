/*
 * Runs real conversions through the main form's ConversionController, using ffmpeg-made tones as
 * input and ffprobe to check the outputs; it also checks the queue, log copying and overwrite
 * rules. Conversions finish later, so each test starts them and then waits in WaitIdle until the
 * AppController reports idle before it reads files, the log or the status label. Outputs land
 * under Home/EvteNor, in Audio unless a name and folder are passed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalnetra.Conversion.Audio;
using Zalnetra.Core;

namespace Zalnetra.Tests
{
	public class ConversionTests : TestSupport
	{
		MainForm form;
		ConversionController converter;
		AppController app;

		void Open()
		{
			form		= new MainForm(new string[0]);
			converter	= Field<ConversionController>(form, "converter");
			app			= Field<AppController>(converter, "app");
		}

		static string Run(string program, string arguments)
		{
			// Output is read to the end before WaitForExit, so a child with a lot of output cannot
			// block on a full pipe while the test waits for it to exit.
			Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output.Trim();
		}

		/// <summary>A one-second 48 kHz stereo tone.</summary>
		string Tone(string name)
		{
			string file = Home + "/EvteNor/in/" + name;
			Directory.CreateDirectory(Home + "/EvteNor/in");
			// The lavfi sine source makes the tone without an input file, -ac 2 makes it stereo,
			// and -y replaces a file left over from an earlier test.
			Run("ffmpeg", "-nostdin -v error -f lavfi -i sine=duration=1:sample_rate=48000 -ac 2 -y " + file);
			return file;
		}

		static string Probe(string file)
		{
			// Prints one comma-separated line per stream with codec, sample rate, channels and bit
			// rate, for example mp3,44100,2,128000.
			return Run("ffprobe", "-v error -show_entries stream=codec_name,sample_rate,channels,bit_rate -of csv=p=0 " + file);
		}

		void WaitIdle()
		{
			Stopwatch clock = Stopwatch.StartNew();
			// Pumps the message loop so the form keeps handling events. It gives up after 60
			// seconds, so a stuck conversion fails the assert instead of hanging the run.
			while (!app.IsConversionIdle() && clock.Elapsed.TotalSeconds < 60)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(app.IsConversionIdle());
		}

		string Log()
		{
			return Field<RichTextBox>(form, "logBox").Text;
		}

		[Fact]
		public void WizardSubmitConvertsWavToMp3()
		{
			Open();
			converter.ConvertFile(Tone("tone.wav"), "MP3 Player", "VideoWizard", "", "");
			WaitIdle();

			// The 48 kHz stereo tone comes out as 44.1 kHz stereo MP3 at 128 kb/s, under the
			// tone's own name.
			Assert.Equal("mp3,44100,2,128000", Probe(Home + "/EvteNor/Audio/tone.mp3"));
			Assert.Contains("Duration: 00:00:01.00", Log());
			Assert.Equal("No Active Conversion", Field<Label>(form, "statusLabel").Text);
			form.Dispose();
		}

		[Fact]
		public void CopyLogLeavesOutFrameLinesAndCopiesNothingFromAFrameOnlyLog()
		{
			Open();
			RichTextBox log = Field<RichTextBox>(form, "logBox");
			log.Text = "a\nframe=1\nb";
			// Lines starting with frame= are dropped and each kept line ends with a newline, so
			// "a\nframe=1\nb" is copied as a and b on separate lines.
			Click(form, "CopyLogToClipboard");
			Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine, Clipboard.GetText());

			// A log made only of frame lines copies nothing, so the clipboard still holds the
			// earlier copy.
			log.Text = "frame=2";
			Click(form, "CopyLogToClipboard");
			Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine, Clipboard.GetText());
			form.Dispose();
		}

		bool[] QueueButtons()
		{
			// Enabled states in the order move up, move down, remove.
			return new[] { Field<Button>(form, "moveUpButton").Enabled, Field<Button>(form, "moveDownButton").Enabled, Field<Button>(form, "removeButton").Enabled };
		}

		[Fact]
		public void QueueButtonsFollowTheSelectionAndAbortWhenIdleDoesNothing()
		{
			Open();
			// Aborting when nothing is running must not throw.
			converter.AbortConversion();
			ListView rows = Field<ListView>(form, "queueList");
			// Mono keeps a selection only in a list that has its window.
			Assert.NotEqual(IntPtr.Zero, rows.Handle);
			foreach (string name in new string[] { "a.wav", "b.wav", "c.wav" })
				converter.AddToQueue(Home + "/EvteNor/in/" + name, "MP3 Player", "VideoWizard", "", "");
			rows.Items[1].Selected = true;

			// Once the queue starts, the selected row can no longer move up but can still move
			// down or be removed. After removal no row is selected, so all three buttons disable.
			converter.ConvertQueue();
			Assert.Equal(new[] { false, true, true }, QueueButtons());
			Click(form, "RemoveSelectedItems");
			Assert.Equal(new[] { false, false, false }, QueueButtons());
			WaitIdle();
			form.Dispose();
		}

		[Fact]
		public void QueueIndexOperationsKeepTheListOrder()
		{
			ConversionQueue queue = new ConversionQueue();
			foreach (string file in new string[] { "a", "b", "c" })
				queue.Add(file, "PSP", "VideoWizard");

			// Trace: a,b,c; MoveUp(2) gives a,c,b; MoveDown(0) gives c,a,b; Insert(1, d) gives
			// c,d,a,b; RemoveAt(2) gives c,d,b.
			queue.MoveUp(2);
			queue.MoveDown(0);
			queue.Insert(1, "d", "PSP", "VideoWizard");
			queue.RemoveAt(2);

			string order = "";
			while (!queue.IsEmpty())
			{
				order += queue.GetItem(0).GetFile();
				queue.RemoveAt(0);
			}
			Assert.Equal("cdb", order);
		}

		[Fact]
		public void MissingInputFailsAndTheQueueGoesOnUntilEmpty()
		{
			Open();
			converter.ConvertFile(Home + "/EvteNor/in/missing.wav", "MP3 Player", "VideoWizard", "", "");
			converter.AddToQueue(Tone("next.wav"), "MP3 Player", "VideoWizard", "", "");
			WaitIdle();

			// A failed item is logged with its path, and the next queued item still converts,
			// which leaves the queue list empty.
			Assert.Contains("Conversion failed: " + Home + "/EvteNor/in/missing.wav", Log());
			Assert.True(File.Exists(Home + "/EvteNor/Audio/next.mp3"));
			Assert.Empty(Field<ListView>(form, "queueList").Items);
			form.Dispose();
		}

		[Fact]
		public void OutputGoesToTheGivenNameAndIsOverwrittenOnlyWhenEnabled()
		{
			Open();
			string tone		= Tone("tone.wav");
			string output	= Home + "/EvteNor/out/new/named.m4a";

			// The folder is given with backslashes here and with forward slashes below, yet both
			// reach the same file. Mobile Phone with Voice gives mono 22.05 kHz AAC in an .m4a
			// file.
			converter.ConvertFile(tone, "Mobile Phone", "Voice", "named", Home + "\\EvteNor\\out\\new");
			WaitIdle();
			Assert.StartsWith("aac,22050,1,", Probe(output));

			File.WriteAllText(output, "kept");
			converter.ConvertFile(tone, "Mobile Phone", "Voice", "named", Home + "/EvteNor/out/new");
			WaitIdle();
			Assert.Equal("kept", File.ReadAllText(output));
			Assert.Contains("Conversion failed: " + tone, Log());

			app.GetProgramSettings().GetOutputOptions().GetOutputSettings().SetOverwrite(true);
			converter.ConvertFile(tone, "Mobile Phone", "Voice", "named", Home + "/EvteNor/out/new");
			WaitIdle();
			Assert.StartsWith("aac,22050,1,", Probe(output));
			form.Dispose();
		}
	}
}
