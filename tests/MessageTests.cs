/*
 * Checks on-screen messages: tutorial hints and their timers, the bottom message slot with its
 * priorities, the locked-mode pop-up, and the brief text typed letter by letter, including Arabic.
 * OpenBrief walks the menus to the brief of level 1 in mode 0 and is reused by SoundTests. Time is
 * advanced with Host.Frames and Host.Seconds so that tween factors and typed lengths can be read
 * at exact points.
 */
using System.Collections.Generic;
using ArabicSupport;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class MessageTests : GameTest
{
	// The brief of level 1 of mode 0, reached through the menu as the example does.
	internal static UILabel OpenBrief(Scene scene)
	{
		scene.Tap(BT.GoGamemodeSelection);
		scene.Tap(BT.SelectGamemode, 0);
		Host.Frames(2);
		scene.Tap(BT.SelectLevel, 1);
		Host.Frames(4);
		return SetBriefText.Instance.BriefDescription;
	}

	[Fact]
	public void SlowDownToastShowsHintForFourSeconds()
	{
		Start();
		GameObject toast = Scene.Child(null, "Toast");
		toast.AddComponent<SendToast>();
		// Only a collider on layer 8 sets the toast off. The ground on the default layer leaves
		// the hint empty, while the plane shows "Slow down!" in mode 0's tutorial label and
		// destroys the toast object, so it compares false.
		Collider ground = Scene.Add<Collider>(null, "Ground"), plane = Scene.Add<Collider>(null, "Plane");
		plane.gameObject.layer = 8;
		TutorialData hints = TutorialManager.Instance.ModeTutorialData[0];
		Host.Trigger(toast, ground, true);
		Assert.Equal("", hints.TutorialLabel.text);
		Host.Trigger(toast, plane, true);
		Host.Frames(1);
		Assert.Equal("Slow down!", hints.TutorialLabel.text);
		Assert.False(toast);
		// At 3.5 s the hint tween is fully in (factor 1), and by 5 s it is back at 0.
		Host.Seconds(3.5f);
		Assert.Equal(1f, hints.TutorialTextTween.tweenFactor);
		Host.Seconds(1.5f);
		Assert.Equal(0f, hints.TutorialTextTween.tweenFactor);
	}

	[Fact]
	public void TutorialTimerRestartsWhenShownAgainAndUntimedStays()
	{
		Start();
		TutorialManager tm = TutorialManager.Instance;
		GameObject timed = tm.ModeTutorialData[1].TutorialSprites[3], untimed = tm.ModeTutorialData[1].TutorialSprites[4];
		tm.DisplayTutorial("a", 3, 1, 1f);
		tm.DisplayTutorial("b", 4, 1);
		Host.Seconds(0.6f);
		// Showing sprite 3 again at 0.6 s restarts its 1 s timer, so it is still on at 1.2 s and
		// off by 1.8 s. Sprite 4, shown without a time, stays on.
		tm.DisplayTutorial("a", 3, 1, 1f);
		Host.Seconds(0.6f);
		Assert.True(timed.activeSelf);
		Host.Seconds(0.6f);
		Assert.False(timed.activeSelf);
		Assert.True(untimed.activeSelf);
		// With no mode set (the totals state) the frames run on without error.
		GamemodeManager.Instance.SetMode(-1);
		Host.Frames(2);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SuperBottomKeepsHigherPriorityAndTimesOutInCurrentModeOnly()
	{
		Start();
		TutorialManager tm = TutorialManager.Instance;
		List<TutorialData> d = tm.ModeTutorialData;
		// A priority-2 message blocks a later priority-1 one in the same mode. After its 1 s
		// timeout only mode 0's slot clears, while mode 1's timed message stays active.
		tm.DisplaySuperBottomMessage("warning", 0, 2, 1f);
		tm.DisplaySuperBottomMessage("hint", 0, 1);
		Assert.Equal("warning", d[0].SuperBottomTextLabel.text);
		tm.DisplaySuperBottomMessage("other mode", 1, 0, 1f);
		Host.Seconds(1.5f);
		Assert.False(d[0].SuperBottomActive);
		Assert.True(d[1].SuperBottomActive);
		// Once the slot is empty, a message of the same priority replaces the one before it.
		tm.DisplaySuperBottomMessage("hint", 0, 1);
		tm.DisplaySuperBottomMessage("same level", 0, 1);
		Assert.Equal("same level", d[0].SuperBottomTextLabel.text);
	}

	[Fact]
	public void LockedModeTapPopsMessageAndRestartsItsTween()
	{
		Start();
		MessagePop pop = MessagePop.Instance;
		Assert.False(pop.MessageBox.activeSelf);
		Scene.Tap(BT.GoGamemodeSelection);
		Scene.Tap(BT.SelectGamemode, 1);
		Assert.True(pop.MessageBox.activeSelf);
		Assert.Equal("Original", pop.MessageBoxTitle.text);
		Assert.StartsWith("You need [FF0000]10 stars", pop.MessageBoxDescription.text);
		// After 2 s the pop-up tween has finished; tapping the locked mode again sets it back to
		// 0.
		Host.Seconds(2);
		Assert.Equal(1f, pop.MessageBoxTween.tweenFactor);
		Scene.Tap(BT.SelectGamemode, 1);
		Assert.Equal(0f, pop.MessageBoxTween.tweenFactor);
	}

	[Fact]
	public void BriefTypesOneLetterPer30Milliseconds()
	{
		Start();
		UILabel brief = OpenBrief(Scene);
		int typed = brief.text.Length;
		// Twenty frames add 10 letters. Ten frames of 0.1 s also add only 10, so at most one
		// letter lands per frame however long the frame is.
		Host.Frames(20);
		Assert.Equal(typed + 10, brief.text.Length);
		Host.Frames(10, 0.1f);
		Assert.Equal(typed + 20, brief.text.Length);
		Host.Seconds(3);
		// The full brief ends with a newline.
		Assert.Equal("Fly through the loops and land on the island before time runs out.\n", brief.text);
	}

	[Fact]
	public void ArabicBriefShowsReshapedAtOnce()
	{
		Start(language: SystemLanguage.Arabic);
		UILabel brief = OpenBrief(Scene);
		// Arabic text is set whole at once, reshaped by ArabicFixer.Fix with both flags true, and
		// the label is aligned right.
		Assert.Equal(ArabicFixer.Fix("طر عبر الحلقات واهبط على الجزيرة قبل أن ينتهي الوقت.", true, true) + "\n", brief.text);
		Assert.Equal(NGUIText.Alignment.Right, brief.alignment);
	}
}
