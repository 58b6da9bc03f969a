// The start: plays the game on the stand-in as a new player would and prints what the game shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using BT = EventManager.ButtonType;

static class Program
{
	static int screensShown;

	static void Show(string step)
	{
		var screens = GoogleAnalytics.Instance.Screens;
		Console.WriteLine("== " + step + (screens.Count > screensShown ? " | screens: " + string.Join(", ", screens.Skip(screensShown)) : ""));
		screensShown = screens.Count;
	}

	static void Main()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "flightgame-example.prefs");
		File.Delete(prefs);
		Scene scene = Scene.Start(prefs, true);
		Show("start-up");

		scene.Tap(BT.GoGamemodeSelection);
		Show("play");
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
		Show("level loaded");
		scene.Tap(BT.SelectControls, 1);
		Host.Frames(2);
		Show("button controls");
	}
}
