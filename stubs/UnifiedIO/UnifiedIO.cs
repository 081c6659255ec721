// A small working replacement of the UnifiedIO file plug-in (no registry serves it), over System.IO.
// Relative paths are taken from the working directory.
using System.Collections.Generic;
using System.IO;

namespace UnifiedIO
{
	public static class File
	{
		public static IEnumerable<string> ReadLines(string path) { return System.IO.File.ReadAllLines(path); }
		public static void WriteLines(string path, IEnumerable<string> lines) { System.IO.File.WriteAllLines(path, lines); }
		public static bool Exists(string path) { return System.IO.File.Exists(path); }
		public static void CreateEmpty(string path) { System.IO.File.WriteAllBytes(path, new byte[0]); }
		public static void Delete(string path) { System.IO.File.Delete(path); }
		public static Stream GetReadStream(string path) { return System.IO.File.OpenRead(path); }
		public static Stream GetAppendStream(string path) { return new FileStream(path, FileMode.Append, FileAccess.Write); }
		/// <summary>An absolute path on this computer; makes the folder where needed.</summary>
		public static void WriteLinesOnPc(string path, IEnumerable<string> lines)
		{
			string folder = System.IO.Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder)) System.IO.Directory.CreateDirectory(folder);
			System.IO.File.WriteAllLines(path, lines);
		}
	}

	public static class Directory
	{
		public static bool Exists(string path) { return System.IO.Directory.Exists(path); }
		public static void Create(string path) { System.IO.Directory.CreateDirectory(path); }
	}

	namespace SystemIO
	{
		public static class Path
		{
			public static string GetFullPath(string path) { return System.IO.Path.GetFullPath(path); }
		}
	}
}
