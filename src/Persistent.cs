/*
 * Holds game-wide settings and session state behind a static Instance set in Awake. Awake also
 * restores the control scheme and handedness from PlayerPrefs and flags a failed genuine check.
 * Other scripts read and set its loop counters, goal position and cheat flags. Each frame, Update
 * watches for the screen returning to its starting size and then refreshes the NGUI tree over
 * several frames. It also polls an on-screen keyboard for typed cheat words and steps two typed
 * key sequences, and all three cheat paths end in ActivateCheatMode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Persistent : MonoBehaviour {
	
	public static Persistent Instance;
	
	public string MoreGamesURL;
	
	public AudioSource hitSource;
	
	/// <summary>
	/// Backing field for isAccelerometerControls; both the getter and the setter also set the
	/// screen sleep timeout, so merely reading the property keeps the screen awake while tilt
	/// controls are on.
	/// </summary>
	private bool _isAccelerometerControls;
	
	public bool DeleteSaveOnStart;
	public UIRoot NGUIRoot;
	
	public bool isTestMode { get; private set; }
	public bool isButtonControls { get; private set; }

	public bool isAccelerometerControls {
		get{
			SleepScreenEnabled(_isAccelerometerControls);
			return _isAccelerometerControls;
		}	
		private set{
			_isAccelerometerControls = value;
			SleepScreenEnabled(value);
		}
	}
	
	public bool isBackscreenActive { get; private set; }
	
	public int HandedMode = 1;

	public bool IsGenuine = true;
	private int PirateLockHours = 24;

	/// <summary>
	/// Progress through the typed key sequences: counts up from 0 to 5 for D, E, B, U, G and down
	/// from 0 to -4 for N, O, P, E.
	/// </summary>
	private int CheatCodeMem = 0;
	private TouchScreenKeyboard KeyboardInput = null;

	public int TotalCrashesWithoutVictory { get; set; }

	public float TotalTimeSinceHandedSwitch { get; set; }
	public bool CountHandedSwitch { get; set; }
	public int CurrentLoopID { get; private set; }
	public int HighestLoopID { get; private set; }
	public Vector3 GoalPosition { get; private set; }

	public bool ShowTime { get; set; }

	public bool BoostEnabledMode0 { get; set; }
	public bool BoostEnabledMode4 { get; set; }
	public bool UnlimitedFuel { get; set; }

	private void OnSetControlsTilt(bool isTilt){
		SleepScreenEnabled(true);
	}
	
	void Awake()
	{
		// Runs before the switches below read PlayerPrefs, so they see only defaults when this is
		// set.
		if (DeleteSaveOnStart)
		{
			Debug.Log ("WARNING DELETE SAVE ON START IS ENABLED!");
			PlayerPrefs.DeleteAll();
		}

		Instance = this;
		Width = Screen.width;
		OrigWidth = Screen.width;
		Height = Screen.height;
		OrigHeight = Screen.height;
		// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; currentHours
		// therefore holds milliseconds since 1970.
		long ticks = (System.DateTime.Now.Ticks)/10000;
		long ticksLastYear = (new System.DateTime(1970, 1, 1, 0, 0, 0)).Ticks/10000;
		long currentHours = (ticks - ticksLastYear);
		if (Application.genuineCheckAvailable && !Application.genuine)
		{
			IAS_Manager.Instance.IAS_Log.LogEvent("Stolen Games", JarLoader.GetSelfPackageName(), null);
			// Marked not genuine only when the install timestamp is positive and that timestamp
			// plus 360000 × PirateLockHours (8,640,000 with the default 24) is at or before
			// currentHours.
			if (JarLoader.GetAppInstallTimestamp() > 0 && (JarLoader.GetAppInstallTimestamp() + 360000*PirateLockHours) <= currentHours)
			{
				IsGenuine = false;
			}
		}

		// Saved values 1 and 3 select buttons and 2 selects tilt; 0 or anything else leaves both
		// flags false. Setting tilt to false here also restores the system sleep timeout.
		switch (PlayerPrefs.GetInt("controls_2", 0))
		{
		case 1:
			isButtonControls = true;
			isAccelerometerControls = false;
			break;
		case 2:
			isButtonControls = false;
			isAccelerometerControls = true;
			break;
		case 3:
			isButtonControls = true;
			isAccelerometerControls = false;
			break;
		default:
			break;
		}

		// 1 and 3 map to mode 1 and 2 maps to mode 2; other values keep the field's current value.
		switch (PlayerPrefs.GetInt("handed", 0))
		{
		case 1:
			HandedMode = 1;
			break;
		case 2:
			HandedMode = 2;
			break;
		case 3:
			HandedMode = 1;
			break;
		default:
			break;
		}
	}

	public void SetGoalPosition(Vector3 inGoalPosition)
	{
		GoalPosition = inGoalPosition;
	}

	public void SetMaxLoopID(int inHighestLoopID)
	{
		// Only raises the maximum, so calls in any order leave the largest ID seen; ResetLoops is
		// the only way to lower it.
		if (inHighestLoopID > HighestLoopID)
		{
			HighestLoopID = inHighestLoopID;
		}
	}

	public void LockOrientation()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false; 
	}
	public void UnLockOrientation()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true; 
	}

	public void IncLoopID()
	{
		CurrentLoopID++;
	}

	public bool HasGotAllLoops()
	{
		// True when no loop has been registered (HighestLoopID 0) or the current ID has reached
		// the highest: with highest 3, current 2 gives false and current 3 gives true.
		if ((CurrentLoopID >= HighestLoopID && HighestLoopID > 0) || (HighestLoopID == 0))
		{
			return true;
		}
		return false;
	}
	
	public void ResetLoops()
	{
		CurrentLoopID = 0;
		HighestLoopID = 0;
	}
	
	public void SetControlMethod (int ControlMethod) {
	
		// Values other than 1 and 2 change neither flag but are still saved; a saved 3 is read
		// back as button controls by Awake.
		switch (ControlMethod)
		{
		case 1:
			isButtonControls = true;
			isAccelerometerControls = false;
			break;
		case 2:
			isButtonControls = false;
			isAccelerometerControls = true;
			break;
		}
		PlayerPrefs.SetInt ("controls_2", ControlMethod);
		
	}
	
	private void SleepScreenEnabled (bool isEnabled) {

		if (isEnabled) {		
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}else{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
	
	public void ShowCheatEntry()
	{
		KeyboardInput = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false, false, "Enter cheat code!");
	}

	private void ActivateCheatMode(int CheatID)
	{
		// Clearing the text stops Update from matching the same word again on later frames,
		// because the finished keyboard stays assigned and keeps reporting done.
		if (KeyboardInput != null)
		{
			KeyboardInput.text = "";
		}

		switch(CheatID)
		{
		case 0:
			MessagePop.Instance.DisplayMessage("Cheat Activated!", "All levels have now been completed with 3 stars!");
			for (int indexMode = 0; indexMode < GamemodeManager.Instance.ModeInfo.Count; indexMode++)
			{
				for (int indexLevel = 0; indexLevel < GamemodeManager.Instance.ModeInfo[indexMode].TotalLevels; indexLevel++)
				{
					StarManager.Instance.UpdateStarRating(indexMode, indexLevel, 3);
				}
			}
			break;
		case 1:
			MessagePop.Instance.DisplayMessage("Cheat Removed!", "Save data deleted");
			// Wipes preferences and in-memory data, writes the empty state back, then reloads it
			// so both managers rebuild from defaults.
			PlayerPrefs.DeleteAll();
			StarManager.Instance.SaveData.Clear();
			PlaneManager.Instance.ClearSaveData();
			StarManager.Instance.SaveGameState();
			PlaneManager.Instance.SaveGameState();
			StarManager.Instance.LoadGameState();
			StarManager.Instance.UpdateStarCountInfo();
			PlaneManager.Instance.LoadGameState();
			break;
		case 2:
			MessagePop.Instance.DisplayMessage("Quitting", "Goodbye!");
			Application.Quit();
			break;
		case 3:
			MessagePop.Instance.DisplayMessage("Interstitial Requested!", "Force loading and displaying an interstitial!");
			AdMob_Manager.Instance.LoadInterstitial(true);
			break;
		case 4:
			MessagePop.Instance.DisplayMessage("IAS Reloaded", "Force re-downloaded new IAS banners (images won't change until you change screens)");
			IAS_Manager.Instance.ResetBackscreenBanners();
			IAS_Manager.Instance.ResetMainBanners();
			break;
		case 5:
			MessagePop.Instance.DisplayMessage("Yarr!", "This app is now marked as modified after build and will act like a stolen app!");
			IsGenuine = false;
			break;
		case 6:
			MessagePop.Instance.DisplayMessage("Yarr?", "This app is no longer marked as modified and will act like the official version!");
			IsGenuine = true;
			break;
		case 7:
			MessagePop.Instance.DisplayMessage("Cheat Activated!", "A message will be displayed after completing a level telling you your time.");
			ShowTime = true;
			break;
		case 8:
			MessagePop.Instance.DisplayMessage("Cheat Removed!", "You will no longer get a message telling you your time after completing a level!");
			ShowTime = false;
			break;
		case 9:
			MessagePop.Instance.DisplayMessage("Cheat Activated!", "Your brake will transform into a boost button when in the air in Original Mode!");
			BoostEnabledMode0 = true;
			BoostEnabledMode4 = true;
			break;
		case 10:
			MessagePop.Instance.DisplayMessage("Cheat Removed!", "The boost button has been removed!");
			BoostEnabledMode0 = false;
			BoostEnabledMode4 = false;
			break;
		case 11:
			MessagePop.Instance.DisplayMessage("Cheat Activated!", "You now have unlimited fuel in Cockpit Chaos!");
			UnlimitedFuel = true;
			break;
		case 12:
			MessagePop.Instance.DisplayMessage("Cheat Removed!", "You no longer have unlimited fuel in Cockpit Chaos!");
			UnlimitedFuel = false;
			break;
		default:
			break;
		}
	}

	private IEnumerator ScheduleUIReload()
	{
		// Each step waits for the end of a frame, so the scale update, dirty marks, anchor passes
		// and collider refresh happen on successive frames rather than all at once.
		yield return new WaitForEndOfFrame();
		NGUIRoot.UpdateScale();

		yield return new WaitForEndOfFrame();
		NGUITools.SetDirty(NGUIRoot);
		
		yield return new WaitForEndOfFrame();
		NGUITools.MarkParentAsChanged(NGUIRoot.gameObject);
		yield return new WaitForEndOfFrame();
		// Widgets and panels are collected once; objects added after this point are not touched by
		// the later passes.
		UIWidget[] AllWidgets = NGUIRoot.GetComponentsInChildren<UIWidget>();
		UIPanel[] AllPanels = NGUIRoot.GetComponentsInChildren<UIPanel>();
		foreach(UIWidget Widget in AllWidgets)
		{
			Widget.UpdateAnchors();
			Widget.SetDirty();
			Widget.MarkAsChanged();
		}
		yield return new WaitForEndOfFrame();
		foreach(UIPanel Panel in AllPanels)
		{
			Panel.UpdateAnchors();
			Panel.SetDirty();
		}
		yield return new WaitForEndOfFrame();
		foreach(UIWidget Widget in AllWidgets)
		{
			Widget.UpdateAnchors();
			Widget.SetDirty();
		}
		yield return new WaitForEndOfFrame();
		foreach(UIWidget Widget in AllWidgets)
		{
			Widget.UpdateAnchors();
			Widget.SetDirty();
		}
		yield return new WaitForEndOfFrame();
		NGUIRoot.UpdateScale();
		
		yield return new WaitForEndOfFrame();
		NGUITools.SetDirty(NGUIRoot);
		
		yield return new WaitForEndOfFrame();
		// Colliders are resized last, after anchors and scale have been applied to every widget.
		foreach(UIWidget Widget in AllWidgets)
		{
			NGUITools.UpdateWidgetCollider(Widget.cachedGameObject);
		}
	}

	/// <summary>
	/// Last seen and startup screen sizes; Update compares them to detect a return to the startup
	/// size.
	/// </summary>
	int Width = 0;
	int Height = 0;
	int OrigWidth = 0;
	int OrigHeight = 0;

	// Update is called once per frame
	void Update () 
	{
		// Reloads the UI only when a dimension changes back to its startup value: starting at 1280
		// wide, going to 800 does nothing, while going back to 1280 starts ScheduleUIReload.
		if (((Width != Screen.width) && (Screen.width == OrigWidth) && (OrigWidth > 0)) || ((Height != Screen.height) && (Screen.height == OrigHeight) && (OrigHeight > 0)))
		{
			StartCoroutine(ScheduleUIReload());
		}
		if (Width != Screen.width)
		{
			Width = Screen.width;
		}
		if (Height != Screen.height)
		{
			Height = Screen.height;
		}

		if (KeyboardInput != null)
		{
			if (KeyboardInput.done)
			{
				// Upper-casing makes the typed words case-insensitive; anything unmatched,
				// including the cleared empty text, falls to default.
				string CheatEntry = KeyboardInput.text.ToUpper();
				if (CheatEntry != null)
				{
					switch(CheatEntry)
					{
					case "ALLSTARS":
						ActivateCheatMode(0);
						break;
					case "RESETEVERYTHING":
						ActivateCheatMode(1);
						break;
					case "EXIT":
						ActivateCheatMode(2);
						break;
					case "INTERSTITIAL":
						ActivateCheatMode(3);
						break;
					case "FORCEIAS":
						ActivateCheatMode(4);
						break;
					case "PIRATEMODE":
						ActivateCheatMode(5);
						break;
					case "REALDEAL":
						ActivateCheatMode(6);
						break;
					case "SHOWTIME":
						ActivateCheatMode(7);
						break;
					case "HIDETIME":
						ActivateCheatMode(8);
						break;
					case "SPEEDBOOST":
						ActivateCheatMode(9);
						break;
					case "NOMOREBOOST":
						ActivateCheatMode(10);
						break;
					case "FREEFUELYAY":
						ActivateCheatMode(11);
						break;
					case "PAIDFUELBOO":
						ActivateCheatMode(12);
						break;
					default:
						break;
					}
				}
			}
		}

		// This class only adds to the total; resetting it is left to callers.
		if (CountHandedSwitch == true)
		{
			TotalTimeSinceHandedSwitch += Time.deltaTime;
		}

		// Only the expected next key advances a sequence, and other keys leave CheatCodeMem
		// unchanged. After the fifth key the count sits at 5, and the cheat fires on the following
		// frame.
		switch (CheatCodeMem)
		{
		case 0:
			if (Input.GetKeyDown(KeyCode.D))
			{
				CheatCodeMem++;
			}
			break;
		case 1:
			if (Input.GetKeyDown(KeyCode.E))
			{
				CheatCodeMem++;
			}
			break;
		case 2:
			if (Input.GetKeyDown(KeyCode.B))
			{
				CheatCodeMem++;
			}
			break;
		case 3:
			if (Input.GetKeyDown(KeyCode.U))
			{
				CheatCodeMem++;
			}
			break;
		case 4:
			if (Input.GetKeyDown(KeyCode.G))
			{
				CheatCodeMem++;
			}
			break;
		case 5:
		{
				ActivateCheatMode(0);
				CheatCodeMem = 0;
			}
			break;
		default:
			break;
		}

		// Runs in the same frame as the first switch, so after a reset to 0 an N press can start
		// the descending sequence at once; reaching -4 fires the reset cheat on the next frame.
		switch (CheatCodeMem)
		{
		case 0:
			if (Input.GetKeyDown(KeyCode.N))
			{
				CheatCodeMem--;
			}
			break;
		case -1:
			if (Input.GetKeyDown(KeyCode.O))
			{
				CheatCodeMem--;
			}
			break;
		case -2:
			if (Input.GetKeyDown(KeyCode.P))
			{
				CheatCodeMem--;
			}
			break;
		case -3:
			if (Input.GetKeyDown(KeyCode.E))
			{
				CheatCodeMem--;
			}
			break;
		case -4:
		{
			ActivateCheatMode(1);
			CheatCodeMem = 0;
			}
			break;
		default:
			break;
		}
	}

	public void SetOrientationLock(bool state)
	{
		Screen.autorotateToLandscapeLeft = !state;
		Screen.autorotateToLandscapeRight = !state;
	}
}
