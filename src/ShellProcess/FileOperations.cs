using System;
using System.IO;

namespace Zalnetra.ShellProcess
{
	/// <summary>
	/// File system calls used by the controllers. Paths may use either separator, since the
	/// program writes them with backslashes.
	/// </summary>
	public static class FileOperations
	{
		static readonly char[] separators = { '\\', '/' };

		public static bool akl(string file)				{ return File.Exists(file); }
		public static bool aki(string folder)			{ return Directory.Exists(folder); }
		public static void akk(string folder)			{ Directory.CreateDirectory(folder); }
		public static void akf(string from, string to)	{ File.Copy(from, to); }

		/// <summary>The files of a folder, sorted by name.</summary>
		public static string[] akj(string folder)
		{
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		/// <summary>The file name of a path, with its extension.</summary>
		public static string akg(string path)
		{
			return path.Substring(path.LastIndexOfAny(separators) + 1);
		}

		/// <summary>The extension of a path, with its dot, or "".</summary>
		public static string akh(string path)
		{
			return Path.GetExtension(akg(path));
		}

		/// <summary>The folder part of a path.</summary>
		public static string cbe19325e9d4df5a(string path)
		{
			return path.Substring(0, Math.Max(path.LastIndexOfAny(separators), 0));
		}

		/// <summary>The file name without its extension.</summary>
		public static string a5fca7b85ce34780(string path)
		{
			return Path.GetFileNameWithoutExtension(akg(path));
		}

		/// <summary>A library row: the name without extension, then the size in KB.</summary>
		public static string[] af84a2f63173486a(string file)
		{
			return new string[] { a5fca7b85ce34780(file), (new FileInfo(file).Length / 1024) + " KB" };
		}
	}
}
