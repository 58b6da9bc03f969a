/*
 * Drives the menus with simulated taps on EventManager buttons and checks screens, overlays,
 * Time.timeScale and saved state after each step. Each test calls Start for a fresh game. It then
 * presses buttons with Scene.Tap, passing an index where the button sits in a list such as modes
 * or levels. Host.Frames or Host.Seconds lets time pass before the asserts so the screen changes
 * have taken effect. Other tests cover the yes/no question box, locked levels, the exit prompt,
 * the hidden keyboard cheat and the loop counters on Persistent.
 */
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class MenuTests : GameTest
{
	/// <summary>
	/// A getter rather than a stored field, so each access reads the singleton as it is at that
	/// moment, not one captured before a later Start.
	/// </summary>
	static NGUI_ScreenManager Screens { get { return NGUI_ScreenManager.Instance; } }

	// The taps of a player going from the main menu into level 1 of Training with button controls.
	[Fact]
	public void NewPlayerPlaysThroughTheMenus()
	{
		Start();
		Scene.Tap(BT.GoGamemodeSelection);
		// Mode 1 is locked for a new player: tapping it keeps the mode selection screen and pops a
		// message titled "Original" that says how many more stars are needed, 10 here.
		Scene.Tap(BT.SelectGamemode, 1);
		Assert.True(Screens.GamemodeSelection.activeSelf);
		Assert.True(MessagePop.Instance.MessageBox.activeSelf);
		Assert.Equal("Original", MessagePop.Instance.MessageBoxTitle.text);
		Assert.Contains("Collect [FF0000]10 more stars.", MessagePop.Instance.MessageBoxDescription.text);

		// Mode 0 is open, but level selection only counts as current after two frames.
		Scene.Tap(BT.SelectGamemode, 0);
		Host.Frames(2);
		Assert.True(Screens.IsNowLevelSelection());
		Scene.Tap(BT.SelectLevel, 1);
		Host.Seconds(5);
		Assert.True(Screens.IsNowBrief());
		Assert.Equal("Level 1", SetBriefText.Instance.BriefTitle.text);

		Scene.Tap(BT.StartLevel);
		Host.Frames(5);
		Assert.True(Screens.IsOverlayVisible("ControlSelect"));
		// The control-select overlay holds timeScale at 0 until a scheme is picked. Choice 1 is
		// button controls, which is saved as 1 under "controls_2" and brings timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Scene.Tap(BT.SelectControls, 1);
		Host.Frames(2);
		Assert.True(Screens.IsOverlayVisible("HUD"));
		Assert.True(Persistent.Instance.isButtonControls);
		Assert.Equal(1, PlayerPrefs.GetInt("controls_2"));
		Assert.Equal(1f, Time.timeScale);

		Scene.Tap(BT.IngamePause);
		Host.Frames(2);
		Assert.Equal(0f, Time.timeScale);
		Scene.Tap(BT.IngameResume);
		Host.Frames(2);
		Assert.False(Screens.IsOverlayVisible("IngamePause"));
		Assert.Equal(1f, Time.timeScale);

		// Restarting straight from pause removes the pause overlay, keeps the HUD and counts a
		// second attempt on level 1 of mode 0.
		Scene.Tap(BT.IngamePause);
		Scene.Tap(BT.RestartLevel);
		Host.Frames(5);
		Assert.False(Screens.IsOverlayVisible("IngamePause"));
		Assert.True(Screens.IsOverlayVisible("HUD"));
		Assert.Equal(2, StarManager.Instance.SaveData[0].LevelData[0].LevelAttempts);
		Assert.Equal(1f, Time.timeScale);

		Scene.Tap(BT.IngamePause);
		// Leaving to the main menu from pause must also hide the HUD, end play and put timeScale
		// back to 1.
		Scene.Tap(BT.GoMainMenu);
		Host.Frames(2);
		Assert.True(Screens.IsNowMainMenu());
		Assert.False(Screens.IsOverlayVisible("HUD") || Screens.HUD.activeSelf);
		Assert.False(GamemodeManager.Instance.IsPlaying);
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void QuestionYesRunsThePendingActionAndNoDoesNot(bool yes)
	{
		Start();
		// The pending action here is ExitPrompt, whose effect is the Preclose overlay. Yes must
		// run it and No must drop it, and either answer hides the box.
		QuestionPop.Instance.DisplayMessage("Leave?", BT.ExitPrompt, 0);
		Scene.Tap(yes ? BT.QuestionYes : BT.QuestionNo);
		Assert.Equal(yes, Screens.IsOverlayVisible("Preclose"));
		Assert.False(QuestionPop.Instance.MessageBox.activeSelf);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void LevelWithLockSpriteIsNotPrepared(int level, bool opens)
	{
		Start();
		Scene.Tap(BT.GoGamemodeSelection);
		Scene.Tap(BT.SelectGamemode, 0);
		Host.Frames(2);
		// Level 1 opens its brief, while level 2 is still locked and the player stays on level
		// selection.
		Scene.Tap(BT.SelectLevel, level);
		Assert.Equal(opens, Screens.IsNowBrief());
		Assert.Equal(!opens, Screens.IsNowLevelSelection());
	}

	[Fact]
	public void MainMenuExitAndMoreGames()
	{
		Start();
		// Reset first so that only a quit made in this test is seen.
		Application.QuitCalled = false;
		Scene.Tap(BT.MoreGames);
		// More Games opens exactly one URL, the one held by Persistent.
		Assert.Equal(new[] { Persistent.Instance.MoreGamesURL }, Application.OpenedURLs);
		Scene.Tap(BT.ExitPrompt);
		Assert.True(Screens.Preclose.activeSelf);
		// Cancelling hides the prompt without quitting; only QuitGame, after a second prompt,
		// quits.
		Scene.Tap(BT.ExitCancel);
		Assert.False(Screens.Preclose.activeSelf);
		Assert.False(Application.QuitCalled);
		Scene.Tap(BT.ExitPrompt);
		Scene.Tap(BT.QuitGame);
		Assert.True(Application.QuitCalled);
	}

	[Fact]
	public void ThirdHiddenCheatButtonOpensTheKeyboard()
	{
		Start();
		// Cleared so that the asserts see only a keyboard opened by these taps.
		TouchScreenKeyboard.Last = null;
		Scene.Tap(BT.IncKeyboardCheat);
		Scene.Tap(BT.IncKeyboardCheat);
		Assert.Null(TouchScreenKeyboard.Last);
		// The third tap opens the keyboard and removes the cheat button, so Scene.Find then throws
		// InvalidOperationException for it.
		Scene.Tap(BT.IncKeyboardCheat);
		Assert.NotNull(TouchScreenKeyboard.Last);
		Assert.Throws<System.InvalidOperationException>(() => Scene.Find(BT.IncKeyboardCheat));
	}

	[Fact]
	public void LoopsCountOnlyUpToTheHighestAndNoneCountsAsAll()
	{
		Start();
		Persistent p = Persistent.Instance;
		// With no maximum set, every loop counts as got.
		Assert.True(p.HasGotAllLoops());
		p.SetMaxLoopID(3);
		// Setting 1 after 3 does not lower the target: two increments fall short and the third
		// reaches it. After ResetLoops, a maximum of 2 with no increments is not reached.
		p.SetMaxLoopID(1);
		p.IncLoopID();
		p.IncLoopID();
		Assert.False(p.HasGotAllLoops());
		p.IncLoopID();
		Assert.True(p.HasGotAllLoops());
		p.ResetLoops();
		p.SetMaxLoopID(2);
		Assert.False(p.HasGotAllLoops());
	}
}
