// Stand-in for Unity's Debug, Random and SystemInfo: console logging, a seeded random source, a fixed device id.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message, Object context = null) { System.Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { System.Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { System.Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int s;

		public static int seed { get { return s; } set { s = value; rng = new System.Random(value); } }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// The maximum is never returned, though Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "0123456789abcdef0123456789abcdef";
	}
}
