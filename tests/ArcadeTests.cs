/*
 * Flies an arcade level end to end. Play starts the game, enters level 0 of mode 0, picks a
 * control scheme on the ControlSelect overlay and lets 1.2 seconds run so the plane exists; Plane
 * is only set from then on. The tests then drive the plane with simulated drags, presses, keys,
 * tilt and hoop triggers. They read the HUD's top label, ControlManager's flags and the reward
 * screen. Pass, Level and Stars are the shared helpers for hoops, named level colliders and the
 * three reward sprites.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

// An arcade level (PlaneType 1) played through the menus, HUD and level triggers.
public class ArcadeTests : GameTest
{
	Motorcycle_Controller Plane;
	ControlManager Controls { get { return ControlManager.Instance; } }
	/// <summary>
	/// The HUD's top line; tests match its "Points: n/3 - Time: " start, its " - Overtime - " part
	/// and its " - Altitude: " end.
	/// </summary>
	static string Top { get { return IngameTopText.Instance.GetComponent<UILabel>().text; } }

	/// <summary>
	/// Scheme 1 shows the on-screen joystick; scheme 2 hides it and steers by tilt, as the theory
	/// below checks.
	/// </summary>
	void Play(int controls = 1)
	{
		Start();
		EnterLevel(0, 0);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("ControlSelect"));
		Scene.Tap(BT.SelectControls, controls);
		Host.Seconds(1.2f, 0.1f);
		Plane = Motorcycle_Controller.Instance;
	}

	// The host places the plane at each hoop and delivers the trigger, as the example does.
	void Pass(int id)
	{
		Plane.body.transform.position = Prefabs.Loop(id).transform.position;
		Prefabs.Touch(Prefabs.Loop(id).gameObject);
		// Seven frames let the game react to the trigger before the caller asserts.
		Host.Frames(7);
	}

	static GameObject Level(string name)
	{
		// First throws if no collider has that name, which fails the test at once.
		return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().First(c => c.name == name).gameObject;
	}

	static string[] Stars()
	{
		PassRewardScreen r = PassRewardScreen.Instance;
		// Each sprite is "star" or "star_empty", in reward order.
		return new[] { r.WinStar1.spriteName, r.WinStar2.spriteName, r.WinStar3.spriteName };
	}

	[Fact]
	public void ArcadeLevelFromTheMenusFliesThroughTheHoopsToThreeStars()
	{
		Play();
		Assert.NotNull(LevelGoal.Instance);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("HUD"));
		Assert.False(NGUI_ScreenManager.Instance.IsOverlayVisible("ControlSelect"));

		// On the ground with the throttle lever at full, the engine must pass 10% within a second.
		Prefabs.Grounded(true);
		Lever_NGUI.Instance.LeverUIScroll.value = 1f;
		Host.Seconds(1);
		Assert.True(Plane.enginePercent > 0.1f);

		Prefabs.Grounded(false);
		// Lifted 20 units so the plane is airborne before it is steered.
		Plane.body.transform.position += new Vector3(0, 20, 0);
		float roll = Plane.getRollDegrees();
		GameObject joy = Joystick_NGUI.Instance.gameObject;
		Host.Drag(joy, new Vector2(10, 0));
		Host.Frames(1);
		Assert.True(Controls.RightPressed);
		// Read after one frame of a 10-unit drag; the 0.6 below comes after a full second of the
		// wider 20-unit drag.
		Assert.Equal(0.2f, Controls.HorzAmount, 3);
		Host.Drag(joy, new Vector2(20, 0));
		Host.Seconds(1);
		Assert.Equal(0.6f, Controls.HorzAmount, 3);
		// Steering right lowers the roll angle, so the signed difference from the starting roll is
		// negative.
		Assert.True(Mathf.DeltaAngle(roll, Plane.getRollDegrees()) < 0f);
		Host.DragEnd(joy);
		// Out of the altitude rays' reach and back, the altitude shown follows the plane again.
		Plane.body.transform.position += new Vector3(0, 1000, 0);
		Host.Seconds(0.5f, 0.1f);
		Plane.body.transform.position -= new Vector3(0, 1000, 0);
		Host.Seconds(0.5f, 0.1f);
		// The altitude must be a whole number of at least 1, with no leading zero, at the end of
		// the line.
		Assert.Matches(@" - Altitude: [1-9]\d*$", Top);

		// Hoop 1 before hoop 0 scores nothing, so the points stay at 0/3. Passing 0, 1 and 2 in
		// order then gives 3/3, and hoop 3 ends the level.
		Pass(1);
		Assert.StartsWith("Points: 0/3 - Time: ", Top);
		for (int id = 0; id < 3; id++) Pass(id);
		Assert.StartsWith("Points: 3/3 - Time: ", Top);
		Assert.False(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelComplete"));
		Pass(3);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelComplete"));
		Assert.Equal("[00FF00]All goals complete![-]", PassRewardScreen.Instance.WinLabel.text);
		Assert.Equal(new[] { "star", "star", "star" }, Stars());
		// SaveData[0].LevelData[0] is the mode and level entered by Play.
		Assert.Equal(3, StarManager.Instance.SaveData[0].LevelData[0].LevelStarRating);
		// No exception was raised by any game code during the run.
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(2, 0.3f, KeyCode.None, 0.6f)]
	[InlineData(1, 0f, KeyCode.RightArrow, 1f)]
	public void TiltAndArrowKeysSteerAsTheJoystickDoes(int controls, float tiltX, KeyCode key, float amount)
	{
		Play(controls);
		Assert.Equal(controls == 1, Joystick_NGUI.Instance.gameObject.activeSelf);
		Input.acceleration = new Vector3(tiltX, 0, 0);
		Input.SetKey(key, true);
		Host.Frames(1);
		// Input is static, so tilt and key are cleared right after the frame that read them.
		// ControlManager keeps that frame's values for the asserts below.
		Input.acceleration = Vector3.zero;
		Input.SetKey(key, false);
		Assert.True(Controls.RightPressed);
		Assert.False(Controls.LeftPressed || Controls.UpPressed || Controls.DownPressed);
		Assert.Equal(amount, Controls.HorzAmount, 3);
	}

	[Fact]
	public void HudSwapsGroundControlsForBoostInTheAirAndFadesTheJoystick()
	{
		Play();
		GameObject joy = Joystick_NGUI.Instance.gameObject;
		JoystickButtonAlpha alpha = JoystickButtonAlpha.Instance;
		Host.Drag(joy, new Vector2(5, 0));
		Host.DragEnd(joy);
		// The cheat entry opens a keyboard; "speedboost" enables the boost button the airborne HUD
		// shows later.
		Persistent.Instance.ShowCheatEntry();
		TouchScreenKeyboard.Last.text = "speedboost";
		TouchScreenKeyboard.Last.done = true;
		Prefabs.Grounded(true);
		Host.Frames(3);
		// On the ground the brake and gear buttons show and boost is hidden.
		Assert.True(Brake_NGUI.Instance.gameObject.activeSelf && Gear_NGUI.Instance.gameObject.activeSelf);
		Assert.False(Boost_NGUI.Instance.gameObject.activeSelf);

		Scene.Tap(BT.ToggleGear);
		Assert.False(Controls.IsGearForward);
		// Toggling the gear to reverse also swaps the button's sprite to gear_reverse.
		Assert.Equal("gear_reverse", Scene.Find(BT.ToggleGear).GetComponent<NGUI_MenuButtonHandler>().SelfSprite.spriteName);
		Host.Press(Brake_NGUI.Instance.gameObject, true);
		Assert.True(Controls.IsBrakeActive);
		Host.Press(Brake_NGUI.Instance.gameObject, false);

		Prefabs.Grounded(false);
		Host.Frames(3);
		// Airborne, the gear button hides and boost and brake show; 2.1 seconds later the brake
		// button has hidden too.
		Assert.False(Gear_NGUI.Instance.gameObject.activeSelf);
		Assert.True(Boost_NGUI.Instance.gameObject.activeSelf && Brake_NGUI.Instance.gameObject.activeSelf);
		Host.Seconds(2.1f);
		Assert.False(Brake_NGUI.Instance.gameObject.activeSelf);
		Host.Press(Boost_NGUI.Instance.gameObject, true);
		Host.Frames(1);
		// While boost is held the engine goes above 190%. Half a second after release it has
		// fallen back to between 100% and 170%.
		Assert.True(Plane.enginePercent > 1.9f);
		Host.Press(Boost_NGUI.Instance.gameObject, false);
		Host.Seconds(0.5f);
		Assert.InRange(Plane.enginePercent, 1f, 1.7f);

		Prefabs.Grounded(true);
		Host.Frames(3);
		// Landing again puts the gear back to forward, both in the control state and in the
		// sprite.
		Assert.True(Controls.IsGearForward);
		Assert.Equal("gear_forwards", Gear_NGUI.Instance.SelfSprite.spriteName);
		Assert.True(Brake_NGUI.Instance.gameObject.activeSelf && Gear_NGUI.Instance.gameObject.activeSelf);

		// After the earlier drag ended, the joystick has faded to 0.4; a new drag restores the
		// background to full alpha at once.
		Assert.Equal(0.4f, alpha.JoystickButton.alpha, 3);
		Assert.Equal(0.4f, alpha.JoystickBG.alpha, 3);
		Host.Drag(joy, new Vector2(5, 0));
		Assert.Equal(1f, alpha.JoystickBG.alpha);
	}

	[Fact]
	public void NextCameraModeCyclesFirstPersonReverseAndChase()
	{
		Play();
		Transform cam = CameraFollow.Instance.transform;
		foreach (string point in new[] { "CamFirstPerson", "CamReverse", "CamForward" })
		{
			Scene.Tap(BT.NextCameraMode);
			Host.Frames(2);
			// The third tap returns to chase mode 0, whose camera point is not checked by
			// distance.
			if (point != "CamForward")
				Assert.True(Vector3.Distance(cam.position, Plane.transform.Find(point).position) < 0.5f, point);
		}
		Assert.Equal(0, CameraFollow.Instance.CurCameraMode);
	}

	[Fact]
	public void RadarAndDistanceLabelFollowTheCurrentHoop()
	{
		Play();
		Transform radar = MeshRadar.Instance.transform;
		UISprite[] blips = Enumerable.Range(0, radar.childCount).Select(i => radar.GetChild(i).GetComponent<UISprite>()).ToArray();
		// At the start only blips 0 and 3 show. Blip 0, the current hoop, is green and blip 3 is
		// yellow.
		Assert.Equal(new[] { true, false, false, true }, blips.Select(b => b.gameObject.activeSelf));
		Assert.Equal(Color.green, blips[0].color);
		Assert.Equal(Color.yellow, blips[3].color);
		TextMesh distance = Prefabs.Loop(1).GetComponentInChildren<TextMesh>();
		Assert.Equal("", distance.text);

		Scene.Tap(BT.RadarZoomOut);
		Host.Frames(1);
		Assert.True(blips[1].gameObject.activeSelf);
		// Zooming out reveals blip 1, still gray because it is not yet the current hoop.
		Assert.Equal(Color.gray, blips[1].color);

		Prefabs.Touch(Prefabs.Loop(0).gameObject);
		Host.Frames(2);
		Assert.False(blips[0].gameObject.activeSelf);
		Assert.Equal(Color.green, blips[1].color);
		int metres = int.Parse(distance.text.TrimEnd('m'));
		// Once hoop 0 is passed, hoop 1 becomes current: blip 1 turns green and its label reads
		// about 100 metres, in the "<n>m" form parsed above.
		Assert.InRange(metres, 95, 105);

		// A restart clears the old level's blips, so the radar holds only the new level's.
		Scene.Tap(BT.IngamePause);
		Scene.Tap(BT.RestartLevel);
		Host.Seconds(1.2f, 0.1f);
		Assert.Equal(4, radar.childCount);
	}

	[Fact]
	public void NestedNoFlyZonesWarnUntilTheLastIsLeftThenCrashTheLevel()
	{
		Play();
		GameObject outer = Level("NoFlyZone"), inner = Scene.Child(outer, "Inner");
		// The inner child is made a second out-of-bounds trigger inside the level's NoFlyZone.
		inner.tag = "OOBTrigger";
		inner.AddComponent<Collider>();
		Prefabs.Touch(outer);
		Prefabs.Touch(inner);
		Host.Seconds(5, 0.5f);
		Prefabs.Touch(inner, false);
		// Leaving the inner zone still counts as inside, because the outer one was never left.
		Assert.True(Plane.isPlayerInNoFlyZone);
		Host.Seconds(4, 0.5f);
		// After 5 + 4 = 9 seconds in the zone the level still plays; by 10.5 seconds it has
		// failed.
		Assert.True(GamemodeManager.Instance.IsPlaying);
		Host.Seconds(1.5f, 0.5f);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelFailed"));
		Assert.Equal("You stayed in a no-fly zone too long.", CrashReason.Instance.GetComponent<UILabel>().text);
	}

	[Fact]
	public void GroundCrashFailsWithItsReasonAndTheEighthAsksForControlsAgain()
	{
		Play();
		// Seven earlier crashes make this one the eighth without a win.
		Persistent.Instance.TotalCrashesWithoutVictory = 7;
		Prefabs.Touch(Level("Ground"));
		Host.Frames(2);
		Assert.True(Plane.crashed);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("LevelFailed"));
		Assert.Equal("You crashed.", CrashReason.Instance.GetComponent<UILabel>().text);
		// The eighth crash stores -2 under controls_2, and the restart shows ControlSelect again.
		Assert.Equal(-2, PlayerPrefs.GetInt("controls_2"));
		Scene.Tap(BT.RestartLevel);
		Host.Frames(5);
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("ControlSelect"));
	}

	[Fact]
	public void LateFinishShowsOvertimeAndLosesTheTimeStar()
	{
		Play();
		// With 0.1 seconds left, 0.3 seconds of play pushes the timer into overtime.
		Plane.timeLeft = 0.1f;
		Host.Seconds(0.3f);
		Assert.Contains(" - Overtime - ", Top);
		for (int id = 0; id < 4; id++) Pass(id);
		Assert.Equal("[00FF00]Time ran out. [-]", PassRewardScreen.Instance.WinLabel.text);
		// All four hoops still earn the first two stars; only the time star is lost.
		Assert.Equal(new[] { "star", "star", "star_empty" }, Stars());
	}
}
