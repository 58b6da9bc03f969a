using System;
using System.IO;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

// The engine is one global scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game's scene afresh on saves of its own.
public abstract class GameTest : IDisposable
{
	protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "flightgame-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	protected Scene Scene;

	protected Scene Start(bool adServer = false, SystemLanguage language = SystemLanguage.English)
	{
		return Scene = Scene.Start(Prefs, adServer, language);
	}

	// From the main menu into level 1 of a mode through the menu buttons, as the example plays; with controls 0 the
	// control chooser is left open.
	protected void EnterLevel(int mode = 0, int controls = 1)
	{
		Scene.Tap(BT.GoGamemodeSelection);
		Scene.Tap(BT.SelectGamemode, mode);
		Host.Frames(2);
		Scene.Tap(BT.SelectLevel, 1);
		Host.Frames(3);
		Scene.Tap(BT.StartLevel);
		Host.Frames(5);
		if (controls > 0 && NGUI_ScreenManager.Instance.IsOverlayVisible("ControlSelect")) Scene.Tap(BT.SelectControls, controls);
		Host.Frames(2);
	}

	// Places the arcade plane at each hoop of the level in turn and delivers the trigger, until the level ends.
	protected void FlyThroughLoops()
	{
		for (int id = 0; Prefabs.Loop(id) != null && GamemodeManager.Instance.IsPlaying; id++)
		{
			Motorcycle_Controller.Instance.body.transform.position = Prefabs.Loop(id).transform.position;
			Prefabs.Touch(Prefabs.Loop(id).gameObject);
			Host.Frames(10);
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		AdServer.Stop();
		File.Delete(Prefs);
	}
}
