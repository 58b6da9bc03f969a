// Stand-in for the Android JarLoader plugin: package name and an old install time, so the pirate lock engages.
public static class JarLoader
{
	public static string GetSelfPackageName()
	{
		return "com.example.flightgame";
	}

	// Milliseconds since 1970: 2010-01-01, far more than the lock hours ago.
	public static long GetAppInstallTimestamp()
	{
		return 1262304000000;
	}
}
