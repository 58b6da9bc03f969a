// Stand-in for Unity's UnityEngine.PlayerPrefs and PlayerPrefsException: a key/value store kept in a file (Path), so saves survive a restart.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception { }

	public static class PlayerPrefs
	{
		static string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Game.PlayerPrefs.txt");
		static Dictionary<string, string> data;

		// Setting the path (even to the same file) makes the next access read the file again, as after a restart.
		public static string Path { get { return path; } set { path = value; data = null; } }

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, string>();
					if (File.Exists(Path))
						foreach (string line in File.ReadAllLines(Path))
						{
							int i = line.IndexOf('=');
							if (i > 0) data[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return data;
			}
		}

		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Data)
				lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(Path, lines);
		}

		public static void SetInt(string key, int value) { Data[key] = value.ToString(); Write(); }
		public static void SetString(string key, string value) { Data[key] = value; Write(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v; int r;
			return Data.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Data.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); Write(); }
		public static void DeleteAll() { Data.Clear(); Write(); }
	}
}
