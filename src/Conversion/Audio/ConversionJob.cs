using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Zalnetra.Core;

namespace Zalnetra.Conversion.Audio
{
	/// <summary>
	/// Converts one file with ffmpeg on a background thread by the profile of its device, shows the
	/// progress through the controller on the UI thread and, when it ends, starts the next queued file.
	/// </summary>
	public class ConversionJob
	{
		static readonly string[] formats	= { "AAC-LC", "MP3", "WAV", "WMA" };
		static readonly string[] extensions	= { ".m4a", ".mp3", ".wav", ".wma" };
		static readonly string[] encoders	= { "aac", "libmp3lame", "pcm_s16le", "wmav2" };

		/// <summary>outputCombo's "Hide Output" holds for the jobs that follow as well.</summary>
		static volatile bool hideOutput;

		ConversionController	gui;
		AppController			app;
		UiThread				ui = new UiThread();
		AudioProgress			progress;
		string					file;
		string					arguments;
		Process					process;
		bool					aborted;

		internal ConversionJob(ConversionController gui, AppController app, AudioProgress progress)
		{
			this.gui		= gui;
			this.app		= app;
			this.progress	= progress;
			file			= Native(progress.GetFile());

			AudioConversion profile = app.GetProfile(progress.GetDevice(), progress.GetProfile());
			if (profile != null)
				arguments = GetArguments(profile);

			new Thread(Run) { IsBackground = true }.Start();
		}

		/// <summary>
		/// The ffmpeg arguments: the profile's encoder and its values where not "Original", into the
		/// given output name and folder (created if missing), else the input's name in the audio folder.
		/// </summary>
		string GetArguments(AudioConversion profile)
		{
			int format		= Array.IndexOf(formats, profile.GetFormat());
			string folder	= Native(progress.GetOutputFolder() != "" ? progress.GetOutputFolder() : app.GetAudioOutputPath());
			string name		= progress.GetOutputName() != "" ? progress.GetOutputName() : Path.GetFileNameWithoutExtension(file);
			string options	= " -c:a " + encoders[format];

			if (profile.GetQuality() != 0)
				options += " -b:a " + profile.GetQuality() + "k";
			if (profile.GetChannels() != 0)
				options += " -ar " + profile.GetChannels();
			if (profile.GetChannelMode() != 0)
				options += " -ac " + profile.GetChannelMode();
			if (profile.GetVolume() != 1)
				options += " -af volume=" + profile.GetVolume().ToString(CultureInfo.InvariantCulture);

			Directory.CreateDirectory(folder);
			return "-nostdin -i \"" + file + "\" -vn" + options + (app.IsOverwriteEnabled() ? " -y" : " -n")
				+ " \"" + Path.Combine(folder, name + extensions[format]) + "\"";
		}

		static string Native(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		void Run()
		{
			if (arguments == null)
			{
				Log("No profile for " + progress.GetDescription());
				End();
				return;
			}

			ProcessStartInfo info = new ProcessStartInfo("ffmpeg", arguments);
			info.UseShellExecute		= false;
			info.RedirectStandardError	= true;
			info.CreateNoWindow			= true;

			lock (this)
			{
				if (!aborted)
					process = Process.Start(info);
			}
			if (process != null)
			{
				ui.Post(delegate { gui.SetStatusText("Converting " + Path.GetFileName(file)); });
				Follow();
				process.WaitForExit();
			}

			if (aborted)
				Log("Conversion aborted: " + file);
			else if (process.ExitCode != 0)
				Log("Conversion failed: " + file);
			End();
		}

		/// <summary>
		/// Reads ffmpeg's output: the input's duration, then lines like
		/// "size=      17kB time=00:00:01.00 bitrate= 137.7kbits/s speed= 180x".
		/// </summary>
		void Follow()
		{
			Stopwatch clock	= Stopwatch.StartNew();
			double duration	= 0;
			string line;

			while ((line = process.StandardError.ReadLine()) != null)
			{
				if (!hideOutput)
					Log(line);

				Match match = Regex.Match(line, @"Duration: (\d+:\d+:\d+\.\d+)");
				if (match.Success)
					duration = TimeSpan.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture).TotalSeconds;

				match = Regex.Match(line, @"size=\s*(\S+) time=(\d+:\d+:\d+\.\d+) bitrate=\s*(\S+)");
				if (!match.Success)
					continue;

				double position		= TimeSpan.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture).TotalSeconds;
				double elapsed		= clock.Elapsed.TotalSeconds;
				int percent			= duration > 0 ? (int)Math.Min(100, position * 100 / duration) : 0;
				string remaining	= position > 0 ? Clock(elapsed * (duration - position) / position) : "";

				ui.Post(delegate
				{
					gui.SetProgressValue(percent);
					gui.SetPositionText(match.Groups[2].Value);
					gui.SetElapsedText(Clock(elapsed));
					gui.SetRemainingText(remaining);
					gui.SetSizeText(match.Groups[1].Value);
					gui.SetBitrateText(match.Groups[3].Value);
				});
			}
		}

		static string Clock(double seconds)
		{
			return TimeSpan.FromSeconds(Math.Max(0, seconds)).ToString(@"hh\:mm\:ss");
		}

		void Log(string text)
		{
			ui.Post(delegate { gui.GetMainForm().WriteLog(text); });
		}

		void End()
		{
			ui.Post(delegate
			{
				gui.AppendConversionStats();
				gui.ShowNoActiveConversion();
				app.StartNextConversion();
			});
		}

		/// <summary>Aborts: ends ffmpeg, after which the job ends as a failed one does.</summary>
		public void Abort()
		{
			lock (this)
			{
				aborted = true;
				if (process != null && !process.HasExited)
					process.Kill();
			}
		}

		/// <summary>Takes outputCombo's text: "Hide Output" keeps ffmpeg's lines out of the log.</summary>
		public void SetOutputMode(string displayStatus)
		{
			hideOutput = displayStatus == "Hide Output";
		}
	}
}
