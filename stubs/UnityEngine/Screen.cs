// Stand-in for Unity's UnityEngine.Screen and SleepTimeout: screen size the host sets (default 1280x720) and orientation/sleep settings kept as state.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}
}
