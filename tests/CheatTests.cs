using System;
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class CheatTests : GameTest
{
	static void Type(string code)
	{
		TouchScreenKeyboard.Last.text = code;
		TouchScreenKeyboard.Last.done = true;
		Host.Frames(1);
	}

	static void AssertAllLevelsHave(int stars)
	{
		Assert.All(StarManager.Instance.SaveData.SelectMany(m => m.LevelData), l => Assert.Equal(stars, l.LevelStarRating));
	}

	[Fact]
	public void AllstarsTypedAfterTheHiddenButtonsGivesEveryLevelThreeStars()
	{
		Start();
		// Three hidden buttons, each hiding itself once tapped.
		for (int i = 0; i < 3; i++)
			Scene.Tap(BT.IncKeyboardCheat);
		Type("ALLSTARS");
		AssertAllLevelsHave(3);
		Assert.Equal("Cheat Activated!", MessagePop.Instance.MessageBoxTitle.text);
		Assert.Equal("", TouchScreenKeyboard.Last.text);
	}

	// Codes match whatever their case; each has one that takes it back.
	[Theory]
	[InlineData("SpeedBoost", "NOMOREBOOST", "BoostEnabledMode0")]
	[InlineData("SHOWTIME", "hidetime", "ShowTime")]
	[InlineData("FREEFUELYAY", "PAIDFUELBOO", "UnlimitedFuel")]
	public void CodesTurnTheirEffectOnAndOff(string on, string off, string flag)
	{
		Start();
		Persistent.Instance.ShowCheatEntry();
		Func<bool> value = () => (bool)typeof(Persistent).GetProperty(flag).GetValue(Persistent.Instance);
		Type(on);
		Assert.True(value());
		Type(off);
		Assert.False(value());
	}

	// D E B U G grants all stars, N O P E wipes the save; a stray key leaves the sequence where it was.
	[Theory]
	[InlineData("DEBUG", 3, "Cheat Activated!")]
	[InlineData("DNEBUG", 3, "Cheat Activated!")]
	[InlineData("DEBGU", 0, "")]
	[InlineData("DEBUGNOPE", 0, "Cheat Removed!")]
	public void KeySequences(string keys, int stars, string title)
	{
		Start();
		foreach (char c in keys)
		{
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), c.ToString());
			Input.SetKey(key, true);
			Host.Frames(1);
			Input.SetKey(key, false);
			Host.Frames(1);
		}
		AssertAllLevelsHave(stars);
		Assert.Equal(title, MessagePop.Instance.MessageBoxTitle.text);
	}
}
