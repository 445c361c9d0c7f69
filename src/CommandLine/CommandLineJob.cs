using System.Diagnostics;
using System.Threading;
using Zalnetra.Core;
using Zalnetra.CommandLine.ToolItems.Tools;

namespace Zalnetra.CommandLine
{
	/// <summary>
	/// Runs the tool's ffprobe off the UI thread, then hands the file's values to the wizard, or
	/// a line to the log when ffprobe cannot read the file.
	/// </summary>
	public class CommandLineJob
	{
		ConversionController gui;
		InfoTool tool;
		UiThread ui = new UiThread();

		internal CommandLineJob(ConversionController gui, AppController app, InfoTool tool)
		{
			this.gui = gui;
			this.tool = tool;
			new Thread(Run) { IsBackground = true }.Start();
		}

		void Run()
		{
			ProcessStartInfo start = new ProcessStartInfo("ffprobe", tool.GetArguments());
			start.UseShellExecute = false;
			start.CreateNoWindow = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode == 0)
				{
					string[] values = tool.Read(output);
					ui.Post(delegate { gui.ShowFileInfo(values[0], values[1], values[2], values[3], values[4], values[5], values[6]); });
				}
				else
				{
					ui.Post(delegate { gui.GetMainForm().WriteLog(tool.GetName() + ": " + error.Trim()); });
				}
			}
		}
	}
}
