/*
 * Runs the life of a level in the current game mode: choosing it, loading its prefabs, timing the
 * run, and scoring or failing it. Callers set the mode with SetMode; PrepareLevel shows the brief,
 * and LoadLevel starts coroutines that wait a frame, count the attempt and instantiate the level
 * and vehicle prefabs a frame apart before play begins. LevelComplete and LevelFailed end a run,
 * RestartLevel and NextLevel clear and reload, and ClearLevel destroys the instances and resets
 * shared singletons. The rest answers lock and star queries for the mode menu from StarManager
 * totals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GamemodeInfo {
	public string LocalizationName;
	public string Description;
	
	/// <summary>
	/// Level IDs run from 1 to TotalLevels; when it is exactly 1, the prefab suffix is 0.
	/// </summary>
	public int TotalLevels;
	
	/// <summary>
	/// Prefix of the vehicle prefab name; the selected plane number from PlaneManager is appended.
	/// </summary>
	public string AircraftPrefix;
	/// <summary>
	/// Prefix of the level prefab name; the level number is appended.
	/// </summary>
	public string LevelPrefix;
	
	public int PlaneType = 1; //1 = Motorcycle, 2 = Plane
}

public class GamemodeManager : MonoBehaviour {
	
	public static GamemodeManager Instance;
	
	public List<GamemodeInfo> ModeInfo = new List<GamemodeInfo>();
	
	public int CurrentGamemode { get; private set; }
	public int CurrentLevel { get; private set; }
	
	public bool IsPlaying { get; private set; }
	public bool IsLoading { get; private set; }
	
	private GameObject AircraftInstance;
	private GameObject LevelInstance;
	
	/// <summary>
	/// Seconds of play, counted only while playing and not loading; reset when a load starts.
	/// </summary>
	private float CurLevelCompleteTime = 0f;
	/// <summary>
	/// Mode of the previous PrepareLevel call; starting at -1 makes the first call count as a
	/// change.
	/// </summary>
	private int LastModeIDPlayed = -1;
	
	/// <summary>
	/// Counts restarts for the session; nothing in this class resets it.
	/// </summary>
	private int TotalLevelFails = 0;
	/// <summary>
	/// Failures since the last pass or control choice; at 10 or more the control picker is shown
	/// again.
	/// </summary>
	private int TotalFailsWithoutPass = 0;
	
	void Awake() {
		// No duplicate check here, so the last Awake wins.
		Instance = this;
	}
	
	void Update() {
		if(IsPlaying && !IsLoading) {
			CurLevelCompleteTime += Time.deltaTime;
		}
	}
	
	public void RestartLevel()
	{
		ClearLevel();
		LoadLevel();
		TotalLevelFails++;
		
		// An interstitial loads on every third restart: the 3rd, 6th, 9th and so on.
		if(TotalLevelFails % 3 == 0 && TotalLevelFails >= 3) {
			AdMob_Manager.Instance.LoadInterstitial(true);
		}
	}
	
	public void NextLevel()
	{
		// With TotalLevels 10 and CurrentLevel 10, 11 > 10 shows the last-level message and
		// nothing is cleared.
		if(CurrentLevel + 1 > ModeInfo[CurrentGamemode].TotalLevels) {
			MessagePop.Instance.DisplayMessage(string.Empty,FPLocalization.Instance.GetTS("lastLevelText"));
			return;
		}
		
		ClearLevel();
		LoadLevel(CurrentLevel + 1);
		
		AdMob_Manager.Instance.LoadInterstitial(true);
	}
	
	public void ClearLevel()
	{
		if(CameraFollow.Instance != null)
			CameraFollow.Instance.SetMenuMode(true);
		
		if(AircraftInstance != null)
			Destroy(AircraftInstance);
		
		if(LevelInstance != null)
			Destroy(LevelInstance);
		
		if(MapIconManager.Instance != null)
			MapIconManager.Instance.ResetMarkers();
		
		// Hint counters live on the vehicle singleton, so they are reset by plane type: 2 for the
		// cockpit, 1 for the motorcycle.
		if(CurrentGamemode >= 0) {
			if(ModeInfo[CurrentGamemode].PlaneType == 2) {
				if(Cockpit_PlaneScript.Instance != null) {
					Cockpit_PlaneScript.Instance.curLvHintsShown = 0;
					Cockpit_PlaneScript.Instance.curHintTimer = 0;
					Cockpit_PlaneScript.Instance.hasShownLv3SpecialHint = false;
				}
			}
			
			if(ModeInfo[CurrentGamemode].PlaneType == 1) {
				if(Motorcycle_Controller.Instance != null) {
					Motorcycle_Controller.Instance.curLvHintsShown = 0;
					Motorcycle_Controller.Instance.curHintTimer = 0;
				}
			}
		}
		
		if(MeshRadar.Instance != null)
			MeshRadar.Instance.ClearBlips();
		
		if(BodyTrigger.Instance != null)
			BodyTrigger.Instance.inLandingArea = false;
		
		#region Destroy popup topmost-layered windows
		NGUI_ScreenManager.Instance.RemoveOverlayScreen("ALL");
		#endregion
		
		TutorialManager.Instance.ClearTutorials(-1);
		
		Persistent.Instance.ResetLoops();
	}
	
	public void PrepareLevel(int LevelID)
	{
		AdMob_Manager.Instance.HideBanner(false);
		
		// The old values are kept before being overwritten so the test below can tell whether the
		// level or mode changed.
		int LastLevelID = CurrentLevel;
		int LastModeID = LastModeIDPlayed;
		
		CurrentLevel = LevelID;
		LastModeIDPlayed = CurrentGamemode;
		
		NGUI_ScreenManager.Instance.SetScreen("Brief");
		
		// A new level or mode shows the loading brief and loads an interstitial; replaying the
		// same one only sets the main brief text.
		if(LevelID != LastLevelID || LastModeID != CurrentGamemode) {
			StartCoroutine(BriefTextThenInterstitial());
		} else {
			SetBriefText.Instance.SetMainBriefText();
		}
	}
	
	IEnumerator BriefTextThenInterstitial()
	{
		// The loading text appears only when an interstitial is ready; a frame passes so it is
		// drawn before LoadInterstitial, and another before the main text comes back.
		if(AdMob_Manager.Instance.IntIsReady)
			SetBriefText.Instance.SetLoadingBriefText();
		else
			SetBriefText.Instance.SetMainBriefText();
		
		yield return new WaitForEndOfFrame();
		
		AdMob_Manager.Instance.LoadInterstitial(true);
		
		yield return new WaitForEndOfFrame();
		
		SetBriefText.Instance.SetMainBriefText();
	}
	
	public void LoadLevel(int LevelID = -1)
	{
		// -1 means reload CurrentLevel, as RestartLevel does.
		if(LevelID < 0) LevelID = CurrentLevel;
		
		NGUI_ScreenManager.Instance.AddOverlayScreen("Loading");
		// IsLoading stays true until LoadLevelPrefabs finishes, which holds the timer in Update.
		IsLoading = true;
		
		StartCoroutine(BeginLevelLoadNextFrame(LevelID));
	}
	
	IEnumerator BeginLevelLoadNextFrame(int LevelID)
	{
		//Give the app a frame to draw the loading screen
		
		yield return new WaitForEndOfFrame();
		
		// CurrentLevel is set here, after the frame wait, not when LoadLevel is called.
		CurrentLevel = LevelID;
		CurLevelCompleteTime = 0f;
		
		AdMob_Manager.Instance.HideBanner(false);
		AdMob_Manager.Instance.CancelInterstitial();
		
		if(Joystick_NGUI.Instance)
			Joystick_NGUI.Instance.SetPosition(Vector2.zero, true);
		
		if(Lever_NGUI.Instance)
			Lever_NGUI.Instance.LeverUIScroll.value = 0;
		
		IAS_Manager.Instance.ResetMainBanners();
			
		//Kick off coroutine to load level prefabs (which need a frame between loads)
		StartCoroutine(LoadLevelPrefabs(LevelID));
			
		// Level IDs start at 1, so level 3 updates LevelData[2]. The attempt is saved before the
		// vehicle prefab appears, since the coroutine above has only reached its first wait.
		StarManager.Instance.SaveData[CurrentGamemode].LevelData[CurrentLevel-1].LevelAttempts++;
		StarManager.Instance.SaveGameState();
	}
	
	public IEnumerator LoadLevelPrefabs(int LevelID)
	{
		//This code will load the level from the same spot as the canyon tutorial did. Hopefully this stops the asset breakage issue.
		
		NGUI_ScreenManager.Instance.SetScreen("Ingame");
		
		// Single-level modes always load the prefab with suffix 0, whatever LevelID is.
		if(Instance.ModeInfo[Instance.CurrentGamemode].TotalLevels == 1) {
			LevelID = 0;
		}
		
		string LevelPrefabName = ModeInfo[CurrentGamemode].LevelPrefix + LevelID.ToString();
		string AircraftPrefabName = ModeInfo[CurrentGamemode].AircraftPrefix + PlaneManager.Instance.GetSelectedPlane(CurrentGamemode).ToString();
		
		// Level and vehicle are instantiated a frame apart, and the camera set-up reads the
		// vehicle singleton only after both waits.
		LevelInstance = (GameObject)Instantiate(Resources.Load(LevelPrefabName, typeof(GameObject)));
		yield return new WaitForEndOfFrame();
		AircraftInstance = (GameObject)Instantiate(Resources.Load(AircraftPrefabName, typeof(GameObject)));
		yield return new WaitForEndOfFrame();

		CameraFollow.Instance.SetMenuMode(false);
		
		//Fix for turning the camera back on after tutorial, it freaks out without this
		if(ModeInfo[CurrentGamemode].PlaneType == 1) {
			CameraFollow.Instance.SetThirdPersonView(Motorcycle_Controller.Instance.body.transform);
			CameraFollow.Instance.CurCameraMode = 0;
		}
		
		if(ModeInfo[CurrentGamemode].PlaneType == 2) {
			CameraFollow.Instance.SetThirdPersonView(Cockpit_PlaneScript.Instance.body.transform);
		}
		
		IsLoading = false;
		IsPlaying = true;
		
		NGUI_ScreenManager.Instance.RemoveOverlayScreen("Loading");
		
		// The picker is skipped once a choice is stored under controls_2, unless 10 or more fails
		// have built up without a pass. Showing it pauses the game until ControlsSelected is
		// called.
		if(PlayerPrefs.GetInt("controls_2", 0) > 0 && TotalFailsWithoutPass < 10) {
			ControlsSelected();
		} else {
			NGUI_ScreenManager.Instance.AddOverlayScreen("ControlSelect");
			
			PauseGame.Instance.PauseDo();
		}
	}
	
	public void ControlsSelected()
	{
		NGUI_ScreenManager.Instance.RemoveOverlayScreen("ControlSelect");
		
		// Unpauses only when the in-game pause screen is not active, so an open pause screen keeps
		// the game paused.
		if(!NGUI_ScreenManager.Instance.IngamePause.activeInHierarchy)
			if(PauseGame.Instance)
				PauseGame.Instance.UnPause();
		
		if(ModeInfo[CurrentGamemode].PlaneType == 1) {
			if(NGUI_ScreenManager.Instance.IsOverlayVisible("HUD") == false)
				NGUI_ScreenManager.Instance.AddOverlayScreen("HUD");
			
			ControlManager.Instance.UpdateUIState();
		}
		
		if(ModeInfo[CurrentGamemode].PlaneType == 2)
		{
			if(NGUI_ScreenManager.Instance.IsOverlayVisible("HUD_Cockpit") == false)
				NGUI_ScreenManager.Instance.AddOverlayScreen("HUD_Cockpit");
			
			ControlManager.Instance.UpdateUIState();
		}
		
		// Choosing controls resets the fail streak, so the picker stays hidden for the next 10
		// fails.
		TotalFailsWithoutPass = 0;
	}
	
	public void LevelComplete()
	{
		// Guards against scoring twice, since IsPlaying is cleared below.
		if(!IsPlaying)
			return;
		
		TotalFailsWithoutPass = 0;
			
		if(Persistent.Instance.ShowTime)
			MessagePop.Instance.DisplayMessage("Time taken","Level completed in " + Mathf.CeilToInt(CurLevelCompleteTime).ToString() + " seconds!");
		
		AdMob_Manager.Instance.LoadInterstitial(false);
		
		IsPlaying = false;
		BodyTrigger.Instance.finished = true;
		
		if(Motorcycle_Controller.Instance != null)
			Motorcycle_Controller.Instance.isControllable = false;
		
		if(Cockpit_PlaneScript.Instance != null)
			Cockpit_PlaneScript.Instance.isControllable = false;
		
		NGUI_ScreenManager.Instance.AddOverlayScreen("LevelComplete");
		
		if(GoogleAnalytics.Instance != null)
			GoogleAnalytics.Instance.LogEvent("Level Passed", "Gamemode " + CurrentGamemode, "Level " + CurrentLevel, 0); //Stupid int64
		
		string reason = string.Empty;
		
		//--
		int stars = 0;
		
		// One star for finishing, one for all loops and one for time left above zero. E.g. all
		// loops but no time left on the motorcycle gives 2 stars with the lateComplete text.
		stars++; //reach the destination
		
		if(Persistent.Instance.HasGotAllLoops()) {
			stars++; //collect all loop points
		} else
			reason += FPLocalization.Instance.GetTS("missComplete") + " ";
		
		if(ModeInfo[CurrentGamemode].PlaneType == 1) {
			if(Motorcycle_Controller.Instance.timeLeft > 0f) {
				stars++;
			} else
				reason += FPLocalization.Instance.GetTS("lateComplete") + " ";
		} else if(ModeInfo[CurrentGamemode].PlaneType == 2) {
			// The cockpit adds no reason text when time runs out, so 2 stars can still read
			// fullComplete.
			if(Cockpit_PlaneScript.Instance.timeLeft > 0f) {
				stars++;
			}
		}
		
		if(string.IsNullOrEmpty(reason))
			reason = FPLocalization.Instance.GetTS("fullComplete");
		
		PassRewardScreen.Instance.SetReward(stars, reason);
		
		// StarManager stores levels from index 0, so level N goes in at N - 1.
		StarManager.Instance.UpdateStarRating(CurrentGamemode, (CurrentLevel - 1), stars);
		// Refreshes the stats bar, which the overlay filled before the rating was saved.
		TopStatsManager.Instance.UpdateStats();
		
		//show stars
		int AllStarsCurMode = StarManager.Instance.TotalCollectedStarCountMode[CurrentGamemode];
		
		Debug.Log("GamemodeManager: LevelComplete: in cur mode allStars =" + AllStarsCurMode);
		
		LevelPassedWnd.Instance.SetCurrentStars(AllStarsCurMode);
		
	}
	
	public void LevelFailed(int CrashReasonID = 0)
	{
		TotalFailsWithoutPass += 1;
		IsPlaying = false;
		
		if(Motorcycle_Controller.Instance != null)
			Motorcycle_Controller.Instance.isControllable = false;
		
		if(Cockpit_PlaneScript.Instance != null)
			Cockpit_PlaneScript.Instance.isControllable = false;
		
		NGUI_ScreenManager.Instance.AddOverlayScreen("LevelFailed");
		
		// A negative ID skips the crash text; otherwise it indexes the crashReasons array directly
		// and must lie within it.
		if(CrashReasonID >= 0) {
			CrashReason.Instance.SetCrashReason(FPLocalization.Instance.ArrayStrings["crashReasons"][CrashReasonID]);
		}
		
		if(GoogleAnalytics.Instance != null)
			GoogleAnalytics.Instance.LogEvent("Level Failed", "Gamemode " + CurrentGamemode, "Level " + CurrentLevel, 0); //Stupid int64
	}
	
	public void SetMode(int ModeID)
	{
		CurrentGamemode = ModeID;
	}
	
	public void SetInLevel(bool IsInLevel)
	{
		// Leaving a level also clears it.
		IsPlaying = IsInLevel;
		
		if(!IsPlaying) {
			ClearLevel();
		}
	}
	
	/// <summary>
	/// Returns a localization key for modes 1 and 3 and an empty string for any other ID.
	/// </summary>
	public string GetModeStarsRequired(int ModeID) {
		string ModeName = string.Empty;
		
		switch(ModeID) {
			case 1:
				ModeName = "gamemodeOriginal";
				break;
			
			case 3:
				ModeName = "gamemodeCockpitChaos";
				break;
		}
		
		return ModeName;
	}
	
	/// <summary>
	/// Description of star counts on level select
	/// </summary>
	/// <returns>
	/// The number of stars still needed to unlock.
	/// </returns>
	/// <param name='ModeID'>
	/// Mode ID.
	/// </param>
	public int CheckStarsNeeded(int ModeID) {
		// Mode 1 counts stars from mode 0 and mode 3 stars from mode 2, against a threshold of 10.
		// With 7 stars in mode 0, mode 1 needs 3; other IDs give 0.
		int trophies_needed = 0;
		
		//ModeInfo =gamemodes: [original, training, cockpit, tutorial]
		
		switch(ModeID) {
			case 1:
				trophies_needed = 10 - StarManager.Instance.TotalCollectedStarCountMode[0];
				break;
			
			case 3:
				trophies_needed = 10 - StarManager.Instance.TotalCollectedStarCountMode[2];
				break;
		}
		
		return trophies_needed;
	}
	
	public bool CheckRequirements(int ModeID) {
		// Modes 0, 2 and 4 are always open; 1 and 3 open at 10 stars in modes 0 and 2; any other
		// ID is locked.
		bool reqs_ok = false;
		
		//ModeInfo =gamemodes: [original, training, cockpit, tutorial]
		
		switch(ModeID) {
			case 0:
				reqs_ok = true; //training always unlocked
				break;
			
			case 1: //original mode 1
				if(StarManager.Instance.TotalCollectedStarCountMode[0] >= 10) {
					reqs_ok = true;
				}
				break;
			
			case 2:
				reqs_ok = true; //Tutorial always unlocked
				break;
			
			case 3: //cockpit mode 2
				//mode 2 dependent on mode 1
				if(StarManager.Instance.TotalCollectedStarCountMode[2] >= 10) {
					reqs_ok = true;
				}
				break;
			
			case 4:
				reqs_ok = true; //Tutorial #2 should always be unlocked
				break;
			
			default:
				reqs_ok = false;
				break;
		}
		
		return reqs_ok;
	}
	
	public string GetLockedReason(int ModeID) {
		string reason = string.Empty;
		
		//ModeInfo =gamemodes: [original, training, cockpit, tutorial]
		
		switch(ModeID) {
			case 0:
				reason = "Whoops something went wrong, this gamemode should not be locked!";
				break;
			
			case 1: //original mode 1
				// Joins five localized parts, with [FF0000] and [-] as NGUI color markup around
				// the counts; e.g. 4 stars held shows 10 - 4 = 6 still needed.
				reason = FPLocalization.Instance.GetTS("modeLockedPt1") + " [FF0000]" + FPLocalization.Instance.LocalizedNumbers(10) + " " + FPLocalization.Instance.GetTS("modeLockedPt2") + " " + FPLocalization.Instance.GetTS("gamemodeOriginal") + " " + FPLocalization.Instance.GetTS("modeLockedPt3") + "[-]\n\n" +  FPLocalization.Instance.GetTS("modeLockedPt4") + " [FF0000]" + FPLocalization.Instance.LocalizedNumbers(10 - StarManager.Instance.TotalCollectedStarCountMode[0]) + " " + FPLocalization.Instance.GetTS("modeLockedPt5") + "[-]";
				break;
			
			case 2:
				reason = "Whoops something went wrong, this gamemode should not be locked!";
				break;
			
			case 3: //Cockpit level 2
				reason = FPLocalization.Instance.GetTS("modeLockedPt1") + " [FF0000]" + FPLocalization.Instance.LocalizedNumbers(10) + " " + FPLocalization.Instance.GetTS("modeLockedPt2") + " " + FPLocalization.Instance.GetTS("gamemodeCockpitChaos") + " " + FPLocalization.Instance.GetTS("modeLockedPt3") + "[-]\n\n" +  FPLocalization.Instance.GetTS("modeLockedPt4") + " [FF0000]" + FPLocalization.Instance.LocalizedNumbers(10 - StarManager.Instance.TotalCollectedStarCountMode[2]) + " " + FPLocalization.Instance.GetTS("modeLockedPt5") + "[-]";
				break;
			
			case 4:
				reason = "Whoops something went wrong, this gamemode should not be locked!";
				break;
			
			default:
				reason = "Unknown gamemode selected!";
				break;
		}
		
		return reason;
	}
	
	public string GetTotalStarCount(int ModeID) {
		// Two counts in NGUI color markup, e.g. [94B43B]12[-] / [E32D2A]30[-].
		return "[94B43B]" + StarManager.Instance.TotalCollectedStarCountMode[ModeID] + "[-] / [E32D2A]" + StarManager.Instance.TotalPossibleStarCountMode[ModeID] + "[-]";
	}
	
	public int GetTotalLevelsComplete(int ModeID) {
		int x = 0;
		
		// Counts starred levels from the first in order and stops at the first unstarred one, so
		// ratings 3, 1, 0, 2 give 2.
		for(int t = 0; t < ModeInfo[ModeID].TotalLevels; t++) {
			if(StarManager.Instance.SaveData[ModeID].LevelData[t].LevelStarRating <= 0)
				break;
			
			x++;
		}
		
		return x;
	}
}
