/*
 * A build that is not marked genuine shows the stolen-game screen instead of the in-game HUD when
 * a level starts, and it sends an analytics event to the local ad server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GenuineTests : GameTest
{
	[Fact]
	public void PirateCopyShowsStolenGameAndReportsIt()
	{
		lock (AdServer.Hits) AdServer.Hits.Clear();
		Start(adServer: true);
		EnterLevel();
		Assert.False(Persistent.Instance.IsGenuine);
		Assert.Equal("Ingame", GoogleAnalytics.Instance.Screens.Last());
		Assert.True(NGUI_ScreenManager.Instance.StolenGame.activeSelf);
		Assert.False(NGUI_ScreenManager.Instance.Ingame.activeSelf);
		// The hit arrives on another thread, so the loop polls for up to 200 frames with 10 ms
		// pauses.
		for (int i = 0; i < 200 && !Hit(); i++) { Host.Frames(1); System.Threading.Thread.Sleep(10); }
		Assert.True(Hit());
	}

	static bool Hit()
	{
		// Hits is locked because the server thread adds to it while the test reads it.
		lock (AdServer.Hits)
			return AdServer.Hits.Any(h => h.StartsWith("/collect?") && h.Contains("&ec=Stolen%20Games&ea=com.example.flightgame"));
	}
}
