/*
 * Checks the star ratings kept by StarManager: saving and reloading across Start, ratings that
 * never go down, per-mode totals, turning old "badges_" prefs into ratings and the old plane key
 * into a selection, and loading zeros when the saved string cannot be read. A second Start in a
 * test loads what the first saved under "StarManagerSaveData".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class StarTests : GameTest
{
	[Fact]
	public void PassedLevelStarsSurviveRestart()
	{
		Start();
		EnterLevel();
		// Flying through the loops earns level 1 three stars. After another Start the rating, one
		// attempt and a total of 3 remain.
		FlyThroughLoops();
		Assert.Equal(3, StarManager.Instance.SaveData[0].LevelData[0].LevelStarRating);
		Assert.Empty(Engine.Exceptions);

		Start();
		LevelData level = StarManager.Instance.SaveData[0].LevelData[0];
		Assert.Equal(3, level.LevelStarRating);
		Assert.Equal(1, level.LevelAttempts);
		Assert.Equal(3, StarManager.Instance.TotalCollectedStarCount);
	}

	[Fact]
	public void RatingOnlyRises()
	{
		Start();
		StarManager sm = StarManager.Instance;
		sm.UpdateStarRating(0, 0, 2);
		string saved = PlayerPrefs.GetString("StarManagerSaveData");
		// A lower rating changes neither the stored rating nor the saved string.
		sm.UpdateStarRating(0, 0, 1);
		Assert.Equal(2, sm.SaveData[0].LevelData[0].LevelStarRating);
		Assert.Equal(saved, PlayerPrefs.GetString("StarManagerSaveData"));
		sm.UpdateStarRating(0, 0, 3);
		Assert.Equal(3, sm.TotalCollectedStarCount);
	}

	[Fact]
	public void TotalsLeaveOutSingleLevelModes()
	{
		Start();
		StarManager sm = StarManager.Instance;
		// Modes 0 to 3 have 40, 10, 5 and 5 levels at 3 stars each, giving 120, 30, 15 and 15.
		// Mode 4's one level keeps its rating but counts 0 in both totals, so 6 of a possible 180
		// are collected.
		sm.UpdateStarRating(0, 39, 3);
		sm.UpdateStarRating(1, 0, 2);
		sm.UpdateStarRating(3, 4, 1);
		sm.UpdateStarRating(4, 0, 3);
		Assert.Equal(3, sm.SaveData[4].LevelData[0].LevelStarRating);
		Assert.Equal(new[] { 3, 2, 0, 1, 0 }, sm.TotalCollectedStarCountMode);
		Assert.Equal(new[] { 120, 30, 15, 15, 0 }, sm.TotalPossibleStarCountMode);
		Assert.Equal(6, sm.TotalCollectedStarCount);
		Assert.Equal(180, sm.TotalPossibleStarCount);
	}

	[Fact]
	public void OldBadgesBecomeStarsAndAreDropped()
	{
		PlayerPrefs.Path = Prefs;
		// Badge values 4, 1, 3 and 2 become ratings 3, 0, 2 and 1, and badges_40 of 4 gives level
		// 40 a rating of 3, for a total of 9. The old SelectedPlane key becomes plane 1 in mode 0,
		// and the old keys are deleted.
		int[] badges = { 4, 1, 3, 2 };
		for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("badges_" + (i + 1), badges[i]);
		PlayerPrefs.SetInt("badges_40", 4);
		PlayerPrefs.SetString("SelectedPlane", "plane_707_1");
		Start();
		List<LevelData> levels = StarManager.Instance.SaveData[0].LevelData;
		Assert.Equal(new[] { 3, 0, 2, 1, 0 }, levels.Take(5).Select(l => l.LevelStarRating));
		Assert.Equal(3, levels[39].LevelStarRating);
		Assert.False(PlayerPrefs.HasKey("badges_1"));
		Assert.False(PlayerPrefs.HasKey("badges_40"));
		Assert.Equal(9, StarManager.Instance.TotalCollectedStarCount);
		Assert.Equal(1, PlaneManager.Instance.GetSelectedPlane(0));
		Assert.False(PlayerPrefs.HasKey("SelectedPlane"));
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CorruptSaveFallsBackToZeros(bool foreignType)
	{
		string save = "not a save";
		if (foreignType)
		{
			MemoryStream m = new MemoryStream();
			new BinaryFormatter().Serialize(m, new List<string> { "x" });
			string b64 = Convert.ToBase64String(m.ToArray()), key = "<save-encryption-key>";
			save = WWW.EscapeURL(new string(b64.Select((c, i) => (char)(c ^ key[i % key.Length])).ToArray()));
		}
		Start();
		StarManager.Instance.UpdateStarRating(0, 0, 3);
		PlayerPrefs.SetString("StarManagerSaveData", save);
		Start();
		// In both cases the load falls back to every level at 0 (40, 10, 5, 5 and 1 levels per
		// mode), with a total of 0 and no exception.
		Assert.Equal(new[] { 40, 10, 5, 5, 1 }, StarManager.Instance.SaveData.Select(m => m.LevelData.Count));
		Assert.Equal(0, StarManager.Instance.TotalCollectedStarCount);
		Assert.Empty(Engine.Exceptions);
	}
}
