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

		public static bool FileExists(string file)				{ return File.Exists(file); }
		public static bool FolderExists(string folder)			{ return Directory.Exists(folder); }
		public static void CreateFolder(string folder)			{ Directory.CreateDirectory(folder); }
		public static void CopyFile(string from, string to)		{ File.Copy(from, to); }

		/// <summary>The files of a folder, sorted by name.</summary>
		public static string[] GetFiles(string folder)
		{
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		/// <summary>The file name of a path, with its extension.</summary>
		public static string GetFileName(string path)
		{
			return path.Substring(path.LastIndexOfAny(separators) + 1);
		}

		/// <summary>The extension of a path, with its dot, or "".</summary>
		public static string GetExtension(string path)
		{
			return Path.GetExtension(GetFileName(path));
		}

		/// <summary>The folder part of a path.</summary>
		public static string GetFolder(string path)
		{
			return path.Substring(0, Math.Max(path.LastIndexOfAny(separators), 0));
		}

		/// <summary>The file name without its extension.</summary>
		public static string GetFileNameWithoutExtension(string path)
		{
			return Path.GetFileNameWithoutExtension(GetFileName(path));
		}

		/// <summary>A library row: the name without extension, then the size in KB.</summary>
		public static string[] GetLibraryRow(string file)
		{
			return new string[] { GetFileNameWithoutExtension(file), (new FileInfo(file).Length / 1024) + " KB" };
		}
	}
}
