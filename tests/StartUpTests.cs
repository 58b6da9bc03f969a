/*
 * Each test boots the game through the shared GameTest harness with Start(), then drives the
 * screen manager and checks visible screens, recorded analytics screens, PlayerPrefs and Screen
 * autorotation flags. Together they check that boot reaches the main menu, that the top overlay
 * alone decides whether the stats bar and bottom ad show, how back navigation behaves, and when
 * orientation is locked.
 */
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	/// <summary>
	/// Read on every access, so it returns whatever instance exists after Start().
	/// </summary>
	static NGUI_ScreenManager Screens { get { return NGUI_ScreenManager.Instance; } }

	[Fact]
	public void BootCountsLoadsAndShowsIntroThenMainMenu()
	{
		Start();
		Assert.Equal(new[] { "LoadingIntro", "MainMenu" }, GoogleAnalytics.Instance.Screens);
		Assert.True(NGUI_ScreenManager.Instance.IsNowMainMenu());
		Assert.Equal(1, PlayerPrefs.GetInt("numLoads"));
		Assert.False(NGUI_ScreenManager.Instance.StatsBar.activeSelf);
		Assert.True(NGUI_ScreenManager.Instance.BottomAd.activeSelf);
	}

	[Fact]
	public void LoadingScriptCountsLoadsAndLoadsLevel1()
	{
		Start();
		bool loaded = false;
		Application.RegisterLevel(1, () => loaded = true);
		Scene.Child(null, "Loader").AddComponent<LoadingScript>();
		// The first frame raises numLoads from the boot's 1 to 2, but level 1 loads only on the
		// next frame, so loaded is still false here.
		Host.Frames(1);
		Assert.Equal(2, PlayerPrefs.GetInt("numLoads"));
		Assert.False(loaded);
		Host.Frames(1);
		Assert.True(loaded);
	}

	[Fact]
	public void TopOverlayDecidesBarsAndRemovalByNameOrAll()
	{
		Start();
		Screens.AddOverlayScreen("IngamePause");
		Assert.True(Screens.StatsBar.activeSelf && Screens.BottomAd.activeSelf);
		Screens.AddOverlayScreen("Map");
		// With HUD now above IngamePause, both bars hide, so a lower overlay does not keep them
		// visible.
		Screens.AddOverlayScreen("HUD");
		Assert.False(Screens.StatsBar.activeSelf || Screens.BottomAd.activeSelf);
		Screens.RemoveOverlayScreen("Map");
		// Preclose was never added, and the asserts below show removing it changes nothing.
		Screens.RemoveOverlayScreen("Preclose");
		Assert.False(Screens.Map.activeSelf || Screens.IsOverlayVisible("Map"));
		Assert.False(Screens.StatsBar.activeSelf || Screens.BottomAd.activeSelf);
		Assert.True(Screens.HUD.activeSelf && Screens.IngamePause.activeSelf);
		// With no name, only the top overlay (HUD) goes, leaving IngamePause on top and bringing
		// both bars back.
		Screens.RemoveOverlayScreen();
		Assert.False(Screens.HUD.activeSelf);
		Assert.True(Screens.StatsBar.activeSelf && Screens.BottomAd.activeSelf);
		Screens.AddOverlayScreen("LevelFailed");
		Screens.AddOverlayScreen("Loading");
		// After clearing all overlays, the bars follow the main menu again: stats bar hidden, ad
		// shown, as at boot.
		Screens.RemoveOverlayScreen("ALL");
		Assert.False(Screens.IngamePause.activeSelf || Screens.LevelFailed.activeSelf || Screens.Loading.activeSelf);
		Assert.False(Screens.IsOverlayVisible("IngamePause") || Screens.IsOverlayVisible("LevelFailed") || Screens.IsOverlayVisible("Loading"));
		Assert.False(Screens.StatsBar.activeSelf);
		Assert.True(Screens.BottomAd.activeSelf);
	}

	[Fact]
	public void UnknownScreenHidesAllAndBackHasOneStep()
	{
		Start();
		Screens.SetScreen("GamemodeSelection");
		Screens.SetScreen("PlaneSelection");
		Screens.SetScreen("PlaneSelection");
		// The repeated PlaneSelection did not replace the previous screen, so back reaches
		// GamemodeSelection, and a second back returns to PlaneSelection rather than going
		// further.
		Screens.GoBackPrevious();
		Assert.True(Screens.GamemodeSelection.activeSelf);
		Screens.GoBackPrevious();
		Assert.True(Screens.PlaneSelection.activeSelf);
		Assert.False(Screens.GamemodeSelection.activeSelf);
		Screens.SetScreen("Nowhere");
		foreach (GameObject g in new[] { Screens.MainMenu, Screens.GamemodeSelection, Screens.PlaneSelection, Screens.LevelSelection, Screens.Brief, Screens.Ingame, Screens.StolenGame, Screens.LoadingIntro })
			Assert.False(g.activeSelf, g.name);
		Assert.False(Screens.StatsBar.activeSelf || Screens.BottomAd.activeSelf);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void HudLocksOrientationOnlyUnderTilt(int controls, bool locked)
	{
		Start();
		// With method 2 the HUD turns off both landscape autorotation flags; a pause overlay on
		// top turns them back on until it is removed.
		Persistent.Instance.SetControlMethod(controls);
		Screens.AddOverlayScreen("HUD");
		Assert.Equal(locked, !Screen.autorotateToLandscapeLeft && !Screen.autorotateToLandscapeRight);
		Screens.AddOverlayScreen("IngamePause");
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Screens.RemoveOverlayScreen();
		Assert.Equal(locked, !Screen.autorotateToLandscapeLeft && !Screen.autorotateToLandscapeRight);
	}
}
