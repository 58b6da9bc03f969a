// The start: plays the game on the stand-in as a new player would and prints what the game shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using BT = EventManager.ButtonType;

static class Program
{
	/// <summary>
	/// This counts the analytics screens already printed, so each Show lists only the new ones.
	/// </summary>
	static int screensShown;

	static void Show(string step)
	{
		var screens = GoogleAnalytics.Instance.Screens;
		string[] overlays = { "Preclose", "IngamePause", "Loading", "ControlSelect", "HUD", "HUD_Cockpit", "LevelComplete", "LevelFailed", "Map" };
		// If 3 screens were printed before and 5 are recorded now, Skip prints the last 2. The
		// overlays part lists whichever of the fixed names are visible.
		Console.WriteLine("== " + step + (screens.Count > screensShown ? " | screens: " + string.Join(", ", screens.Skip(screensShown)) : "")
			+ " | overlays: " + string.Join(", ", overlays.Where(NGUI_ScreenManager.Instance.IsOverlayVisible)));
		screensShown = screens.Count;
	}

	static void Main()
	{
		// The process id keeps parallel runs on separate files. Deleting first means the run
		// starts with no saves.
		string prefs = Path.Combine(Path.GetTempPath(), "flightgame-example-" + Environment.ProcessId + ".prefs");
		File.Delete(prefs);
		Scene scene = Scene.Start(prefs, true);
		Show("start-up");

		scene.Tap(BT.GoGamemodeSelection);
		Show("play");
		// Tapping mode 1 brings up a MessagePop, and its title and text are printed.
		scene.Tap(BT.SelectGamemode, 1);
		Host.Frames(1);
		Show("locked mode: " + MessagePop.Instance.MessageBoxTitle.text + ": " + MessagePop.Instance.MessageBoxDescription.text);
		scene.Tap(BT.SelectGamemode, 0);
		Host.Frames(2);
		Show("mode 0: " + LevelSelectionGenerator.Instance.PageTransforms.Count + " pages");
		scene.Tap(BT.SelectLevel, 1);
		Host.Seconds(5);
		Show("brief: " + SetBriefText.Instance.BriefTitle.text + ": " + SetBriefText.Instance.BriefDescription.text.Trim());
		scene.Tap(BT.StartLevel);
		Host.Frames(5);
		Show("level loaded, " + (NGUI_ScreenManager.Instance.StolenGame.activeSelf ? "StolenGame shown: the licence check refuses this copy" : "Ingame shown"));
		scene.Tap(BT.SelectControls, 1);
		Host.Frames(2);
		Show("button controls");

		ControlManager controls = ControlManager.Instance;
		Motorcycle_Controller plane = Motorcycle_Controller.Instance;
		// The wheels report contact while the throttle runs on the runway. They are cleared again
		// before the plane is lifted 20 units.
		Prefabs.Grounded(true);
		Lever_NGUI.Instance.LeverUIScroll.value = 1f;
		Host.Seconds(2);
		Console.WriteLine("throttle up on the runway: engine " + plane.enginePercent.ToString("F2"));
		Prefabs.Grounded(false);
		plane.body.transform.position += new Vector3(0, 20, 0);
		// DeltaAngle handles the wrap at 360, so the printed roll change is signed and stays
		// within ±180.
		float roll = plane.body.transform.eulerAngles.z;
		Host.Press(Joystick_NGUI.Instance.gameObject, true);
		Host.Drag(Joystick_NGUI.Instance.gameObject, new Vector2(30, 0));
		Host.Seconds(1);
		Console.WriteLine("joystick right in the air: RightPressed " + controls.RightPressed + ", HorzAmount " + controls.HorzAmount.ToString("F2")
			+ ", roll change " + Mathf.DeltaAngle(roll, plane.body.transform.eulerAngles.z).ToString("F2") + " degrees" + ", engine " + plane.enginePercent.ToString("F2"));
		Host.DragEnd(Joystick_NGUI.Instance.gameObject);
		// The plain physics has no ground or lift of its own here: the host places the plane at each loop, as the
		// flight would, and delivers the trigger the physics engine would send.
		for (int id = 0; Prefabs.Loop(id) != null && GamemodeManager.Instance.IsPlaying; id++)
		{
			plane.body.transform.position = Prefabs.Loop(id).transform.position;
			Prefabs.Touch(Prefabs.Loop(id).gameObject);
			Host.Frames(10);
			Console.WriteLine("loop " + id + ": top text \"" + IngameTopText.Instance.GetComponent<UILabel>().text + "\"");
		}
		Show("level complete: " + PassRewardScreen.Instance.WinLabel.text + ", stars " + string.Join(" ",
			new[] { PassRewardScreen.Instance.WinStar1, PassRewardScreen.Instance.WinStar2, PassRewardScreen.Instance.WinStar3 }.Select(s => s.spriteName)));

		scene.Tap(BT.RestartLevel);
		Host.Seconds(2);
		Show("another attempt");
		// Touching the ground collider delivers the contact that fails this attempt, and its
		// reason is then read from CrashReason.
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			if (c.name == "Ground") Prefabs.Touch(c.gameObject);
		Host.Frames(5);
		Show("crash: " + CrashReason.Instance.GetComponent<UILabel>().text);
		scene.Tap(BT.GoMainMenu);
		Host.Frames(2);
		Show("back to the menu");

		// This runs a second start on the same prefs file without the ad server. A new
		// GoogleAnalytics is created, so the screen count restarts at zero.
		Scene.Start(prefs);
		screensShown = 0;
		Show("restart: level 1 of mode 0 has " + StarManager.Instance.SaveData[0].LevelData[0].LevelStarRating + " stars saved, "
			+ StarManager.Instance.TotalCollectedStarCount + " in all");
		// The prefs file is removed so the next run starts fresh.
		File.Delete(prefs);
	}
}
