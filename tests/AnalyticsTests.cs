using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class AnalyticsTests : AdServerTest
{
	// Only the player (layer 8) sets off the zone's event, once: the zone then goes away.
	[Theory]
	[InlineData(8, 1)]
	[InlineData(0, 0)]
	public void AnalyticsZoneLogsItsEventOnceForThePlayer(int layer, int events)
	{
		Start();
		AnalyticsLog zone = Scene.Add<AnalyticsLog>(Scene.Root, "Skim Zone");
		zone.Category = "Island Skim";
		zone.Action = "Reached";
		Collider body = Scene.Add<Collider>(Scene.Root, "Body");
		body.gameObject.layer = layer;
		for (int i = 0; i < 2; i++)
		{
			Host.Trigger(zone.gameObject, body, true);
			Host.Frames(1);
		}
		Assert.Equal(events, GoogleAnalytics.Instance.Events.Count(e => e == "Island Skim|Reached||0"));
		Assert.Equal(events == 0, zone != null);
	}

	[Fact]
	public void LevelFailedAndPassedAreLoggedWithModeAndLevel()
	{
		Start();
		EnterLevel();
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			if (c.name == "Ground") Prefabs.Touch(c.gameObject);
		Host.Frames(5);
		Assert.Equal("Level Failed|Gamemode 0|Level 1|0", GoogleAnalytics.Instance.Events.Last());

		Scene.Tap(BT.RestartLevel);
		Host.Frames(5);
		FlyThroughLoops();
		Assert.Equal("Level Passed|Gamemode 0|Level 1|0", GoogleAnalytics.Instance.Events.Last());
	}

	// Category, action and label are escaped into the query, so their own & and / cannot break it.
	[Fact]
	public void IasEventReachesTheServerWithEscapedCategoryActionAndLabel()
	{
		StartServed();
		IAS_Manager.Instance.IAS_Log.LogEvent("Menu & More", "Tap/Banner", "x y", 5);
		Until(() => Hit("&ec=Menu%20%26%20More&ea=Tap%2FBanner&ev=5&el=x%20y&"));
	}
}
