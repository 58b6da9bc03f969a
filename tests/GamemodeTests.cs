/*
 * These tests check when gamemodes unlock from stars, what the top stats bar and lock messages
 * show, and how cheat bars respond to taps. Each test first seeds ratings with
 * StarManager.UpdateStarRating, directly or through Give.Stars. It then either calls
 * GamemodeManager's rule methods directly or taps through the menus and reads the widgets. Ratings
 * stay in the scene's own prefs file, so a test sees only the stars it gave.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using BT = EventManager.ButtonType;

/// <summary>
/// Give.Stars fills ratings from level 0 upward; the mode argument is passed straight to
/// StarManager.
/// </summary>
static class Give
{
	// Rates the mode's levels from the first, 3 stars each, until total is reached.
	public static void Stars(int mode, int total)
	{
		// The loop gives a full 3 until fewer remain; for total 10, levels 0 to 2 get 3 and level
		// 3 gets 1, then total goes to -2 and the loop stops. A total of 0 or less rates nothing.
		for (int i = 0; total > 0; i++, total -= 3) StarManager.Instance.UpdateStarRating(mode, i, Math.Min(3, total));
	}
}

public class GamemodeTests : GameTest
{
	[Fact]
	public void LockedModeOpensOnceItsStarsAreCollected()
	{
		Scene s = Start();
		s.Tap(BT.GoGamemodeSelection);
		// The same handler is kept and checked again after the stars are given, to show the
		// existing button changes rather than only a new one.
		NGUI_MenuButtonHandler original = s.Find(BT.SelectGamemode, 1).GetComponent<NGUI_MenuButtonHandler>();
		Assert.True(original.GamemodeLockBG.enabled);
		Assert.Equal("[FFDDCC]10[-] Original", original.StarCount.text);
		Assert.False(s.Find(BT.SelectGamemode, 0).GetComponent<NGUI_MenuButtonHandler>().GamemodeLockBG.enabled);
		s.Tap(BT.SelectGamemode, 1);
		Assert.Equal("Original", MessagePop.Instance.MessageBoxTitle.text);
		Assert.Equal("You need [FF0000]10 stars to unlock Original mode.[-]\n\nCollect [FF0000]10 more stars.[-]", MessagePop.Instance.MessageBoxDescription.text);
		Assert.True(NGUI_ScreenManager.Instance.GamemodeSelection.activeSelf);

		// Ten mode 0 stars unlock mode 1. Going back to the main menu and reopening the selection
		// screen makes the lock and star count update.
		Give.Stars(0, 10);
		s.Tap(BT.GoMainMenu);
		s.Tap(BT.GoGamemodeSelection);
		Assert.False(original.GamemodeLockBG.enabled);
		Assert.False(original.StarCount.transform.parent.gameObject.activeSelf);
		s.Tap(BT.SelectGamemode, 1);
		Assert.Equal(1, GamemodeManager.Instance.CurrentGamemode);
		Assert.True(NGUI_ScreenManager.Instance.IsNowLevelSelection());
		TopStatsManager top = TopStatsManager.Instance;
		Assert.Equal("[3399FF]Original[-] [00FF00]Stars Earned[-]", top.StarsEarnedTitle.text);
		// After unlocking, the bar counts mode 1's own stars: none earned, 30 possible.
		Assert.Equal("[00EE00]0[-] / [E32D2A]30[-]", top.StarsEarnedValue.text);
		Assert.Equal("[00EE00]3[-] / [E32D2A]4[-]", top.PlanesUnlockedValue.text);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Each row gives mode, mode 0 stars, mode 2 stars, whether the mode opens, stars still needed,
	/// and part of the reason text. The mode 3 rows show that only mode 2 stars count: 10 mode 0
	/// stars do not cover 9 mode 2 stars. Mode 5 has no rule, so it reports closed with 0 needed.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, true, 0, "Whoops")]
	[InlineData(1, 9, 0, false, 1, "Original mode.[-]\n\nCollect [FF0000]1 more")]
	[InlineData(1, 10, 0, true, 0, "Collect [FF0000]0 more")]
	[InlineData(2, 0, 0, true, 0, "Whoops")]
	[InlineData(3, 10, 9, false, 1, "Cockpit Chaos mode.[-]\n\nCollect [FF0000]1 more")]
	[InlineData(3, 0, 10, true, 0, "Collect [FF0000]0 more")]
	[InlineData(4, 0, 0, true, 0, "Whoops")]
	[InlineData(5, 30, 15, false, 0, "Unknown gamemode selected!")]
	public void ModeLockRules(int mode, int stars0, int stars2, bool open, int needed, string reason)
	{
		Start();
		Give.Stars(0, stars0);
		Give.Stars(2, stars2);
		GamemodeManager gm = GamemodeManager.Instance;
		Assert.Equal(open, gm.CheckRequirements(mode));
		Assert.Equal(needed, gm.CheckStarsNeeded(mode));
		Assert.Contains(reason, gm.GetLockedReason(mode));
	}

	[Fact]
	public void LevelsCompleteStopAtFirstUnratedLevel()
	{
		Start();
		foreach (int level in new[] { 0, 1, 3 }) StarManager.Instance.UpdateStarRating(0, level, 2);
		// Levels 0, 1 and 3 are rated, so the count stops at 2 because level 2 is unrated. The
		// total is 3 × 2 = 6 stars out of 120.
		Assert.Equal(2, GamemodeManager.Instance.GetTotalLevelsComplete(0));
		Assert.Equal("[94B43B]6[-] / [E32D2A]120[-]", GamemodeManager.Instance.GetTotalStarCount(0));
	}

	/// <summary>
	/// The mode 0 stars given in the callers unlock nothing, so the tap lands on that mode's level
	/// selection, where the cheat bar is found.
	/// </summary>
	CheatBarHandler OpenCheatBar(int mode)
	{
		Scene.Tap(BT.GoGamemodeSelection);
		Scene.Tap(BT.SelectGamemode, mode);
		Host.Frames(2);
		return (CheatBarHandler)Object.FindObjectOfType(typeof(CheatBarHandler));
	}

	[Fact]
	public void LockedCheatRefusesAndClearsItsStoredFlag()
	{
		Start();
		// The stored flag says the cheat is on, but the mode is still locked. The label reads
		// "activated" while the boost property stays false.
		PlayerPrefs.SetInt("FPCheat0", 1);
		// 117 stars fill 39 levels with 3 each, one short of the 40 the unlock message asks for.
		Give.Stars(0, 3 * 39);
		CheatBarHandler bar = OpenCheatBar(0);
		Assert.Equal("Unlimited boost (activated)", bar.CheatDesc.text);
		Assert.Equal(Color.gray, bar.Border.color);
		Assert.Equal("star_empty", bar.IconLeft.spriteName);
		Assert.False(Persistent.Instance.BoostEnabledMode0);
		Host.Tap(bar.gameObject);
		Assert.Equal("Boost", MessagePop.Instance.MessageBoxTitle.text);
		Assert.Equal("Complete all 40 Training levels to unlock Unlimited boost", MessagePop.Instance.MessageBoxDescription.text);
		Assert.Equal(0, PlayerPrefs.GetInt("FPCheat0"));
		Assert.Equal("Unlimited boost (deactivated)", bar.CheatDesc.text);
	}

	/// <summary>
	/// Each row gives mode, fully rated levels, the Persistent property read by reflection, and the
	/// message title prefix. Levels × 3 stars unlock that mode's cheat.
	/// </summary>
	[Theory]
	[InlineData(0, 40, "BoostEnabledMode0", "Boost")]
	[InlineData(2, 5, "UnlimitedFuel", "Fuel")]
	[InlineData(4, 1, "BoostEnabledMode4", "Boost")]
	public void UnlockedCheatTogglesOnClick(int mode, int levels, string flag, string title)
	{
		Start();
		Give.Stars(mode, levels * 3);
		CheatBarHandler bar = OpenCheatBar(mode);
		Func<bool> on = () => (bool)typeof(Persistent).GetProperty(flag).GetValue(Persistent.Instance);
		Assert.Equal(Color.green, bar.CheatDesc.color);
		Assert.Equal("star", bar.IconRight.spriteName);
		Host.Tap(bar.gameObject);
		Assert.True(on());
		Assert.Equal(title + " activated", MessagePop.Instance.MessageBoxTitle.text);
		Assert.EndsWith("(activated)", bar.CheatDesc.text);
		// A second tap turns the cheat off again and writes 0 to the mode's stored flag.
		Host.Tap(bar.gameObject);
		Assert.False(on());
		Assert.Equal(0, PlayerPrefs.GetInt("FPCheat" + mode));
	}

	[Fact]
	public void LevelCompleteStatsBarCountsThatLevel()
	{
		Start();
		// Levels 1 to 3 already hold 9 stars. Flying level 1 adds 3 more, so the bar shows 12.
		for (int level = 1; level < 4; level++) StarManager.Instance.UpdateStarRating(0, level, 3);
		EnterLevel();
		FlyThroughLoops();
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelComplete"));
		Assert.Equal("[00EE00]12[-] / [E32D2A]120[-]", TopStatsManager.Instance.StarsEarnedValue.text);
		Assert.Equal("[00EE00]3[-] / [E32D2A]4[-]", TopStatsManager.Instance.PlanesUnlockedValue.text);
	}

	[Fact]
	public void StatsBarShowsTotalsWhenNoModeIsSet()
	{
		Start();
		Give.Stars(1, 6);
		// Mode -1 makes the bar show totals over every mode. The 6 stars given to mode 1 appear
		// against 180 possible.
		GamemodeManager.Instance.SetMode(-1);
		TopStatsManager.Instance.UpdateStats();
		TopStatsManager top = TopStatsManager.Instance;
		Assert.Equal("[3399FF]Total[-] [00FF00]Planes Unlocked[-]", top.PlanesUnlockedTitle.text);
		Assert.Equal("[00EE00]10[-] / [E32D2A]20[-]", top.PlanesUnlockedValue.text);
		Assert.Equal("[00EE00]6[-] / [E32D2A]180[-]", top.StarsEarnedValue.text);
	}
}
