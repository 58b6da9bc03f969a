/*
 * Checks plane selection and unlocking by stars, the one-time notice for a plane just reached, and
 * the speed needle's range per plane. Stars are granted with Give.Stars(mode, count). A second
 * Start shows what was kept from the first run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class PlaneTests : GameTest
{
	[Fact]
	public void UnlockedPlaneIsEquippedAndKeptAfterRestart()
	{
		Scene s = Start();
		PlaneManager pm = PlaneManager.Instance;
		// Four planes need 0, 5, 10 and 15 stars; only the first starts unlocked, and it is the
		// one selected in mode 0.
		s.Tap(BT.GoPlaneSelection);
		Assert.Equal(new[] { "PLANE 1", "PLANE 2", "PLANE 3", "PLANE 4" }, pm.PlaneLabels.Select(l => l.text));
		Assert.Equal(new[] { "0", "5", "10", "15" }, pm.StarReqLabels.Select(l => l.text));
		Assert.Equal(new[] { "plane0", "plane1", "plane2", "plane3" }, pm.PlaneIcons.Select(i => i.spriteName));
		Assert.Equal(new[] { false, true, true, true }, pm.PlaneLockIcons.Select(i => i.enabled));
		s.Tap(BT.EquipPlane, 1);
		Assert.Equal("Plane Locked", MessagePop.Instance.MessageBoxTitle.text);
		Assert.Equal("Collect 5 more stars in all modes to unlock Plane 2", MessagePop.Instance.MessageBoxDescription.text);
		Assert.Equal(0, pm.GetSelectedPlane(0));

		// Five stars in mode 1 count toward the all-mode total. The screen is left and reopened
		// before the lock icons are read again, and by then plane 2 is unlocked.
		Give.Stars(1, 5);
		s.Tap(BT.GoBack);
		s.Tap(BT.GoPlaneSelection);
		Assert.Equal(new[] { false, false, true, true }, pm.PlaneLockIcons.Select(i => i.enabled));
		s.Tap(BT.EquipPlane, 1);
		Assert.Equal("You are now flying Plane 2!", MessagePop.Instance.MessageBoxDescription.text);
		Assert.Empty(Engine.Exceptions);

		// The equipped plane is kept per mode: mode 0 keeps index 1 and mode 1 stays at 0.
		Start();
		Assert.Equal(1, PlaneManager.Instance.GetSelectedPlane(0));
		Assert.Equal(0, PlaneManager.Instance.GetSelectedPlane(1));
	}

	[Fact]
	public void PlaneTiedToModeCountsOnlyThatModesStars()
	{
		Scene s = Start();
		PlaneManager pm = PlaneManager.Instance;
		// Tying plane 3 to mode 2 stops other modes' stars from counting. Twelve in mode 0 leave
		// it locked, and the quiet EquipSelectedPlane call shows no message. The tap asks for 10
		// more in this mode until 10 are given in mode 2.
		pm.PlaneData[0].GetPlane[2].ReqStarsModeID = 2;
		Give.Stars(0, 12);
		pm.EquipSelectedPlane(0, 2, true);
		Assert.False(MessagePop.Instance.MessageBox.activeSelf);
		s.Tap(BT.GoPlaneSelection);
		Assert.True(pm.PlaneLockIcons[2].enabled);
		s.Tap(BT.EquipPlane, 2);
		Assert.Equal("Collect 10 more stars in this mode to unlock Plane 3", MessagePop.Instance.MessageBoxDescription.text);
		Give.Stars(2, 10);
		s.Tap(BT.EquipPlane, 2);
		Assert.Equal(2, pm.GetSelectedPlane(0));
	}

	[Fact]
	public void NewPlaneNoticeShowsOncePerPlane()
	{
		Start();
		NGUI_ScreenManager.Instance.AddOverlayScreen("LevelComplete");
		// The notice shows only when the total first reaches a new plane's requirement: at 5, 10
		// and 16 (which passes 15), but not at 4, 7 or 30.
		int[] stars = { 4, 5, 7, 10, 16, 30 };
		bool[] shown = { false, true, false, true, true, false };
		for (int i = 0; i < stars.Length; i++)
		{
			LevelPassedWnd.Instance.SetCurrentStars(stars[i]);
			Assert.Equal(shown[i], LevelPassedWnd.Instance.BtnNewPlaneInlockedObj.activeSelf);
		}
		// After another Start, 12 stars bring no notice because plane 3's notice was already
		// shown.
		Start();
		NGUI_ScreenManager.Instance.AddOverlayScreen("LevelComplete");
		LevelPassedWnd.Instance.SetCurrentStars(12);
		Assert.False(LevelPassedWnd.Instance.BtnNewPlaneInlockedObj.activeSelf);
	}

	/// <summary>
	/// At speed 19.5 the needle rests at 0°, 240°, 140° and 40° for planes 0 to 3; at speed 0,
	/// plane 3 rests at 145°.
	/// </summary>
	[Theory]
	[InlineData(0, 19.5f, 0f)]
	[InlineData(1, 19.5f, 240f)]
	[InlineData(2, 19.5f, 140f)]
	[InlineData(3, 19.5f, 40f)]
	[InlineData(3, 0f, 145f)]
	public void SpeedNeedleRangeFollowsPlane(int plane, float speed, float angle)
	{
		Start();
		Motorcycle_Controller mc = Scene.Child(null, "Plane", false).AddComponent<Motorcycle_Controller>();
		Motorcycle_Controller.Instance = mc;
		mc.audioSource = mc.gameObject.AddComponent<AudioSource>();
		mc.SpeedMeterFakeMaxIndex = plane;
		mc.forwardSpeed = speed;
		mc.enginePercent = 1f;
		GamemodeManager.Instance.SetInLevel(true);
		MeshVelo needle = Scene.Add<MeshVelo>(Scene.UI, "Needle");
		// A hundred frames of 0.1 s let the needle settle. DeltaAngle compares within half a
		// degree across the 0/360 wrap.
		Host.Frames(100, 0.1f);
		Assert.Empty(Engine.Exceptions);
		Assert.InRange(Mathf.DeltaAngle(needle.transform.localEulerAngles.z, angle), -0.5f, 0.5f);
	}
}
