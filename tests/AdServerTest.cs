using System;
using System.Threading;
using UnityEngine;
using Xunit;

// A test that waits for the local ad server's answers.
public abstract class AdServerTest : GameTest
{
	// The scene with the ad server, its hits of earlier tests forgotten.
	protected void StartServed()
	{
		lock (AdServer.Hits) AdServer.Hits.Clear();
		Start(adServer: true);
	}

	protected static bool Hit(string part)
	{
		lock (AdServer.Hits) return AdServer.Hits.Exists(h => h.Contains(part));
	}

	// Runs frames until done holds (WWW answers arrive on other threads), at most about five seconds.
	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			Host.Frames(1);
			Thread.Sleep(10);
		}
		Assert.True(done());
	}
}
