// Stand-in for Unity's UnityEngine.Resources and TextAsset: text assets from files under the project's Resources/ folder, prefabs the host registers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static string Root;
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object o;
			if (registered.TryGetValue(path, out o))
				return type.IsInstanceOfType(o) ? o : null;
			if (!type.IsAssignableFrom(typeof(TextAsset)))
				return null;
			// Unity loads assets packed into the build; here a Resources folder is searched on
			// disk, upward from the app directory and then from the working directory.
			string root = Root ?? FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory());
			if (root == null)
				return null;
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		static string FindRoot(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources")))
					return Path.Combine(d.FullName, "Resources");
			return null;
		}
	}
}
