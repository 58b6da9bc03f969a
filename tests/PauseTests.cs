/*
 * Checks pausing by the back key, by focus loss and by PauseDo on level and menu screens, reading
 * overlays and Time.timeScale. Escape holds the key down for exactly one frame and then releases
 * it, so each call is a single press.
 */
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class PauseTests : GameTest
{
	static NGUI_ScreenManager Screens { get { return NGUI_ScreenManager.Instance; } }

	static void Escape()
	{
		// Down for one frame only, so one press is seen and later waits run with the key up.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frames(1);
		Input.SetKey(KeyCode.Escape, false);
	}

	[Fact]
	public void BackButtonAndFocusLossPauseALevel()
	{
		Start();
		EnterLevel();
		Escape();
		Host.Frames(2);
		// The press that pauses brings no close prompt; the next press does.
		Assert.True(Screens.IsOverlayVisible("IngamePause") && !Screens.IsOverlayVisible("Preclose"));
		Assert.Equal(0f, Time.timeScale);
		Escape();
		Assert.True(Screens.IsOverlayVisible("Preclose"));
		Scene.Tap(BT.ExitCancel);
		Scene.Tap(BT.IngameResume);
		Host.Frames(2);
		Assert.False(Screens.IsOverlayVisible("IngamePause"));
		Assert.Equal(1f, Time.timeScale);

		// Losing focus in a level opens the pause overlay and freezes time. UnPause restores
		// timeScale at once, without waiting a frame.
		Host.Focus(false);
		Host.Frames(2);
		Assert.True(Screens.IsOverlayVisible("IngamePause"));
		Assert.Equal(0f, Time.timeScale);
		PauseGame.Instance.UnPause();
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("MainMenu", true)]
	[InlineData("LevelSelection", true)]
	[InlineData("GamemodeSelection", false)]
	public void BackButtonOnMenusPromptsWithoutPausing(string screen, bool prompt)
	{
		Start();
		Screens.SetScreen(screen);
		// Back brings the close prompt on MainMenu and LevelSelection but not on
		// GamemodeSelection, and pauses nothing on any of them.
		Escape();
		Host.Frames(2);
		Assert.Equal(prompt, Screens.IsOverlayVisible("Preclose"));
		Assert.False(Screens.IsOverlayVisible("IngamePause"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("Brief", 1f)]
	[InlineData("MainMenu", 0f)]
	public void PauseIsIgnoredOnTheBrief(string screen, float timeScale)
	{
		Start();
		Screens.SetScreen(screen);
		// On the brief, PauseDo leaves timeScale at 1; on the main menu it stops time.
		PauseGame.Instance.PauseDo();
		Host.Frames(2);
		Assert.Equal(timeScale, Time.timeScale);
	}

	[Fact]
	public void FocusLossOnMenuPausesWithoutPauseScreen()
	{
		Start();
		// On a menu, focus loss still stops time but shows no pause overlay.
		Host.Focus(false);
		Host.Frames(2);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Screens.IsOverlayVisible("IngamePause"));
	}
}
