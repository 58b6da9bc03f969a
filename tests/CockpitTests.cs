/*
 * Flies the cockpit level through its 3D controls. Play optionally visits an arcade level first,
 * calls EnterLevel(2), grounds the plane and lets 0.6 seconds run. It then keeps the plane and
 * cockpit for Control, which looks up a named cockpit part. TakeOff and Land are the shared start
 * and finish steps; the level's stars land in SaveData[2].
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

// A cockpit level (PlaneType 2) flown with the 3D cockpit controls.
public class CockpitTests : GameTest
{
	Cockpit_PlaneScript Plane;
	GameObject Cockpit;

	GameObject Control(string name) { return Cockpit.transform.Find(name).gameObject; }

	void Play(bool arcadeFirst = false)
	{
		Start();
		if (arcadeFirst)
		{
			EnterLevel(0);
			Host.Frames(2);
			Scene.Tap(BT.IngamePause);
			Scene.Tap(BT.GoMainMenu);
		}
		EnterLevel(2);
		Plane = Cockpit_PlaneScript.Instance;
		Cockpit = CockpitManager.Instance.Cockpit;
		Prefabs.Grounded(true);
		Host.Seconds(0.6f, 0.1f);
	}

	// Engine on, door locked, then the throttle lever dragged up: the start sequence.
	void TakeOff()
	{
		Host.Tap(Control("Button_EngineToggle"));
		Host.Press(Control("Switch_door"), true);
		// A 100-unit upward drag sets the throttle to 0.9, as the first test asserts.
		Host.Drag(Control("Throttle"), new Vector2(0, 100));
		Host.DragEnd(Control("Throttle"));
		Host.Frames(1);
	}

	// A touch-down at speed does not count; the plain physics has no ground to stop the plane, so the host stops it.
	void Land()
	{
		// First throws if the level has no landing loop.
		GameObject dest = Object.FindObjectsOfType(typeof(LoopScript)).Cast<LoopScript>().First(l => l.isLanding).gameObject;
		Plane.body.transform.position = dest.transform.position;
		Prefabs.Touch(dest);
		Host.Frames(2);
		// The touch-down came at speed, so the level must still be running.
		Assert.True(GamemodeManager.Instance.IsPlaying);
		Plane.body.velocity = Vector3.zero;
		// With the velocity zeroed, one 0.02-second frame lets the stopped landing register.
		Host.Frames(1, 0.02f);
	}

	[Fact]
	public void CockpitLevelFromTheMenusStartsWithTheSwitchesFliesAndLands()
	{
		Play();
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("HUD_Cockpit"));
		Assert.True(Cockpit.activeInHierarchy && Plane.onGround);
		TakeOff();
		Assert.True(Plane.EngineStarted && Plane.isDoorLocked);
		Assert.True(Control("Light_door").GetComponent<Renderer>().enabled);
		Assert.Equal(0.9f, ControlManager.Instance.ThrottleAmount, 2);
		Host.Seconds(1, 0.1f);
		CockpitManager gauges = CockpitManager.Instance;
		Assert.True(Plane.enginePercent > 0.02f && Plane.forwardSpeed > 1f);
		// One second of flying burns a little fuel, leaving between 99% and 99.9%.
		Assert.InRange(gauges.FuelLevel, 0.99f, 0.999f);
		Assert.True(gauges.SpeedometerNeedle.transform.localEulerAngles.z > 5f);
		Assert.InRange(gauges.FuelNeedle.transform.localEulerAngles.z, 10f, 50f);

		// A short drag after a click goes on from where the click left the lever, so it snaps back there.
		Host.Tap(Control("LandingGear"));
		Assert.False(Plane.isLandingGearDown);
		Host.Seconds(0.3f);
		Host.Drag(Control("LandingGear"), new Vector2(0, -10));
		Host.DragEnd(Control("LandingGear"));
		// The short drag after the click leaves the landing gear up, and the driving gear likewise
		// stays in reverse.
		Assert.False(Plane.isLandingGearDown);
		Host.Tap(Control("DrivingGear"));
		Assert.False(ControlManager.Instance.IsGearForward);
		Host.Drag(Control("DrivingGear"), new Vector2(-10, 0));
		Host.DragEnd(Control("DrivingGear"));
		Assert.False(ControlManager.Instance.IsGearForward);
		Host.Tap(Control("WiperSwitch"));
		Host.Seconds(0.3f);
		// A tap turns the wiper dial to 90 degrees, and the wiper has moved from 0.
		Assert.Equal(90f, Control("WiperSwitch").transform.Find("Dial").localEulerAngles.z, 1);
		Assert.NotEqual(0f, Control("WiperL").transform.localEulerAngles.z);
		DockToCameraPoint dock = DockToCameraPoint.Instance;
		for (int i = 0; i < 3; i++)
		{
			Host.Tap(Control("Button_SwitchCam" + (i + 1)));
			// Button_SwitchCam1 to 3 dock the camera to DockPoints 0 to 2, both as parent and
			// position.
			Assert.Same(dock.DockPoints[i], dock.transform.parent);
			Assert.Equal(dock.DockPoints[i].position, dock.transform.position);
		}

		Plane.body.transform.position = Persistent.Instance.GoalPosition + new Vector3(300, 0, 0);
		Host.Seconds(1);
		// The plane sits 300 units along +x from the goal, so the GPS arrow must point mostly
		// along −x.
		Assert.True(Control("GPSArrow").transform.forward.x < -0.5f);

		Land();
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelComplete"));
		Assert.Equal("[00FF00]All goals complete![-]", PassRewardScreen.Instance.WinLabel.text);
		Assert.Equal(3, StarManager.Instance.SaveData[2].LevelData[0].LevelStarRating);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ThrottleNeedsEngineAndDoorAndTheDoorWillNotUnlockUnderThrottle()
	{
		Play();
		Host.Drag(Control("Throttle"), new Vector2(0, 100));
		// Before the engine runs and the door is locked, dragging the throttle leaves the lever at
		// 0.
		Assert.Equal(0f, Lever_3DNGUI.Instance.PercentMovement.y);
		TakeOff();
		Host.Press(Control("Switch_door"), true);
		// A second press of the door switch under throttle leaves the door locked and the switch
		// flicked.
		Assert.True(Plane.isDoorLocked && Control("Switch_door").GetComponent<SwitchHandler>().IsFlicked);
	}

	[Fact]
	// The hoops count only once the arcade HUD's radar has woken (LoopScript sets itself up through MeshRadar).
	public void LandingWithMissedHoopsGivesTwoStars()
	{
		Play(true);
		TakeOff();
		Host.Seconds(0.5f, 0.1f);
		Land();
		Assert.Equal("[00FF00]Some loops missed. [-]", PassRewardScreen.Instance.WinLabel.text);
		Assert.Equal(2, StarManager.Instance.SaveData[2].LevelData[0].LevelStarRating);
	}

	[Fact]
	public void EmptyTankStopsTheEngineForGoodTurnsTheFuelLightRedAndEndsTheRunOnceDownAndSlow()
	{
		Play();
		TakeOff();
		// A nearly empty tank: within half a second the engine stops, the fuel light is pure red,
		// and the engine button cannot restart it.
		CockpitManager.Instance.FuelLevel = 0.0001f;
		Host.Seconds(0.5f, 0.1f);
		Assert.False(Plane.EngineStarted);
		Assert.Equal(new Color(1f, 0f, 0f), CockpitManager.Instance.LowFuelIndicator.renderer.material.GetColor("_Color"));
		Host.Tap(Control("Button_EngineToggle"));
		Assert.False(Plane.EngineStarted);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelFailed"));
		Assert.Equal("You ran out of fuel.", CrashReason.Instance.GetComponent<UILabel>().text);
		Host.Seconds(2, 0.1f);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelFailed"));
		Assert.False(Plane.isControllable);
		// Two more seconds keep the level failed and the plane uncontrollable, and the failure is
		// logged exactly once.
		Assert.Single(GoogleAnalytics.Instance.Events, e => e.StartsWith("Level Failed"));
		Scene.Tap(BT.GoMainMenu);
		EnterLevel(2);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("HUD_Cockpit"));
		// Re-entering from the main menu gives a fresh cockpit HUD, with neither the failure nor
		// the control choice left showing.
		Assert.False(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelFailed") || NGUI_ScreenManager.Instance.IsOverlayVisible("ControlSelect"));
	}
}
