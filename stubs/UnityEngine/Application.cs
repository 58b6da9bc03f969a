// Stand-in for Unity's UnityEngine.Application and SystemLanguage: settable language, level loads that finish on the next frame, recorded URLs and quit, a licence check that always refuses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool runInBackground;
		public static List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled;
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();

		public static bool genuineCheckAvailable { get { return true; } }
		/// <summary>
		/// Fixed at false, so every genuine check fails here; Unity gives false only when the
		/// application was altered after it was built.
		/// </summary>
		public static bool genuine { get { return false; } }

		public static void RegisterLevel(int index, Action loader) { levels[index] = loader; }
		public static void OpenURL(string url) { OpenedURLs.Add(url); }
		/// <summary>
		/// Only records the call; a Unity player exits.
		/// </summary>
		public static void Quit() { QuitCalled = true; }

		public static AsyncOperation LoadLevelAsync(int index) { return Load(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Load(index, true); }

		static AsyncOperation Load(int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.OnNextFrame(() =>
			{
				Action loader;
				if (!additive) Engine.UnloadScene();
				if (levels.TryGetValue(index, out loader)) loader();
				op.progress = 1f;
				op.isDone = true;
			});
			return op;
		}
	}
}
