using System.IO;

namespace Zalnetra.CommandLine.ToolItems.Tools
{
	/// <summary>
	/// A named ffprobe run on one file: its arguments, and the wizard's values read from its
	/// output.
	/// </summary>
	public class InfoTool
	{
		string name;
		string file;

		public InfoTool(string name, string file)
		{
			this.name = name;
			this.file = file;
		}

		public string GetName()
		{
			return name;
		}

		/// <summary>One line per stream and one for the format, as key=value pairs split by '|'.</summary>
		public string GetArguments()
		{
			return "-v error -show_entries format=format_name,duration:stream=codec_type,codec_name,width,height,display_aspect_ratio -of compact=p=0 \""
				+ file.Replace('\\', Path.DirectorySeparatorChar) + "\"";
		}

		/// <summary>
		/// Container, video codec, audio codec, length in seconds, width, height and display aspect,
		/// taken from the first stream of each kind; "" where the file has none.
		/// </summary>
		public string[] Read(string output)
		{
			string format = Line(output, "format_name=");
			string video = Line(output, "codec_type=video");
			string audio = Line(output, "codec_type=audio");
			return new string[] { Value(format, "format_name"), Value(video, "codec_name"), Value(audio, "codec_name"), Value(format, "duration"),
				Value(video, "width"), Value(video, "height"), Value(video, "display_aspect_ratio") };
		}

		static string Line(string output, string mark)
		{
			foreach (string line in output.Split('\n'))
			{
				if (line.Contains(mark))
					return line.Trim();
			}
			return "";
		}

		static string Value(string line, string key)
		{
			foreach (string pair in line.Split('|'))
			{
				if (pair.StartsWith(key + "="))
					return pair.Substring(key.Length + 1);
			}
			return "";
		}
	}
}
