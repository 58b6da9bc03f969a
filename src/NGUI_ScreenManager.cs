/*
 * Keeps one full-screen menu active at a time, plus a stack of overlay panels, and shows or hides
 * the stats bar and bottom ad to match whichever is on top. Start shows the intro panel, counts
 * launches in PlayerPrefs and loads scene 1 additively, then switches to the main menu. SetScreen
 * swaps the base screen and remembers the one before it for GoBackPrevious. AddOverlayScreen
 * pushes a panel name onto ActiveOverlayScreens and RemoveOverlayScreen pops it; the bars and the
 * orientation lock are then recomputed from the new top entry or, with no overlays left, from the
 * base screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NGUI_ScreenManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so callers must not use it before this component has woken; a second instance
    /// overwrites it.
    /// </summary>
    public static NGUI_ScreenManager Instance;

    public GameObject Ingame;
    public GameObject MainMenu;
    public GameObject LevelSelection;
    public GameObject GamemodeSelection;
    public GameObject PlaneSelection;
    public GameObject Brief;
    public GameObject StolenGame;

    public GameObject Preclose;
    public GameObject IngamePause;
    public GameObject Loading;
    public GameObject ControlSelect;
    public GameObject HUD;
    public GameObject HUD_Cockpit;
    public GameObject LevelComplete;
    public GameObject LevelFailed;
    public GameObject Map;
    public GameObject LoadingIntro;
    public GameObject StatsBar;
    public GameObject BottomAd;

    /// <summary>
    /// Holds the GameObject of the base screen now shown, and is null after an unknown name reaches
    /// SetScreen. For "Ingame" it may hold StolenGame, so the IsNow checks compare objects, not
    /// names.
    /// </summary>
    private GameObject CurrentScreen;

    /// <summary>
    /// Name of the base screen shown before CurrentScreenName, used by GoBackPrevious; it stays
    /// empty until a second distinct screen is set.
    /// </summary>
    string PreviousScreen = string.Empty;
    string CurrentScreenName = string.Empty;
    /// <summary>
    /// Names of shown overlays in the order they were added; the last entry counts as the top for
    /// RemoveOverlayScreen and for the bar and orientation rules.
    /// </summary>
    List<string> ActiveOverlayScreens = new List<string>();

    void Awake()
    {
        Instance = this;
    }

    public bool IsNowBrief()
    {
        if (CurrentScreen == Brief)
            return true;
        return false;
    }

    public bool IsNowMainMenu()
    {
        if (CurrentScreen == MainMenu)
            return true;
        return false;
    }

    public bool IsNowLevelSelection()
    {
        if (CurrentScreen == LevelSelection)
            return true;
        return false;
    }

    void Start()
    {
        SetScreen("LoadingIntro");

        // Launch counter: a missing key reads as 0, so the first run stores 1.
        int NumLoads = PlayerPrefs.GetInt("numLoads", 0);
        NumLoads = NumLoads + 1;
        PlayerPrefs.SetInt("numLoads", NumLoads);

        StartCoroutine(LoadMainGame());
    }

    IEnumerator LoadMainGame()
    {
        // Build index 1 is loaded on top of this scene, so this manager and its panels stay alive,
        // and the intro panel stays up until the load finishes.
        AsyncOperation LoadAsync = Application.LoadLevelAdditiveAsync(1);

        yield return(LoadAsync);

        SetScreen("MainMenu");
    }

    public void SetScreen(string ScreenName)
    {
        // Every call is logged as a screen view when the analytics singleton exists, even for a
        // repeated name.
        if (GoogleAnalytics.Instance != null)
            GoogleAnalytics.Instance.LogScreen(ScreenName);

        // The old base screen is hidden first; overlays are not touched here.
        if (CurrentScreen != null)
            CurrentScreen.SetActive(false);

        // Only a different name shifts the history, so calling SetScreen("MainMenu") twice keeps
        // PreviousScreen pointing at the screen before the main menu.
        if (CurrentScreenName != ScreenName)
        {
            PreviousScreen = CurrentScreenName;
            CurrentScreenName = ScreenName;
        }
            
        switch (ScreenName)
        {
            case "LoadingIntro":
                CurrentScreen = LoadingIntro;
                break;
            case "Ingame":
                // Persistent chooses between the real game panel and StolenGame, while
                // CurrentScreenName still records "Ingame" either way.
                CurrentScreen = (Persistent.Instance.IsGenuine) ? Ingame : StolenGame;
                break;
            case "MainMenu":
                CurrentScreen = MainMenu;
                break;
            case "LevelSelection":
                CurrentScreen = LevelSelection;
                break;
            case "Loading":
                CurrentScreen = Loading;
                break;
            case "GamemodeSelection":
                CurrentScreen = GamemodeSelection;
                break;
            case "PlaneSelection":
                CurrentScreen = PlaneSelection;
                break;
            case "Brief":
                CurrentScreen = Brief;
                break;
            // Any other name, including overlay-only names, leaves no base screen active.
            default:
                CurrentScreen = null;
                break;
        }

        // Selection screens show both the stats bar and the ad and refresh the stats; the main
        // menu shows only the ad; every other screen hides both.
        switch (ScreenName)
        {
            case "LevelSelection":
            case "GamemodeSelection":
            case "PlaneSelection":
                StatsBar.SetActive(true);
                BottomAd.SetActive(true);
                TopStatsManager.Instance.UpdateStats();
                break;
            case "MainMenu":
                StatsBar.SetActive(false);
                BottomAd.SetActive(true);
                break;
            default:
                StatsBar.SetActive(false);
                BottomAd.SetActive(false);
                break;
        }

        // Base screens never keep an orientation lock.
        Persistent.Instance.UnLockOrientation();

        // Activated last, so the new screen appears only after the old one and the bars have been
        // switched.
        if (CurrentScreen != null)
            CurrentScreen.SetActive(true);
    }

    void ActivateOverlayScreen(string ScreenName, GameObject OverlayScreen)
    {
        // An overlay already active is not pushed again, which keeps ActiveOverlayScreens free of
        // duplicates for panels shown this way.
        if (OverlayScreen.activeInHierarchy == true)
            return;

        ActiveOverlayScreens.Add(ScreenName);
        OverlayScreen.SetActive(true);
    }

    public bool IsOverlayVisible(string ScreenName)
    {
        // True when the name is anywhere in the stack, not only on top.
        if (ActiveOverlayScreens.Count > 0 && ActiveOverlayScreens.IndexOf(ScreenName) != -1)
            return true;

        return false;
    }

    /// <summary>
    /// Names outside the first switch add nothing to the stack, yet the later switches still hide
    /// the bars and unlock orientation.
    /// </summary>
    public void AddOverlayScreen(string ScreenName)
    {
        switch(ScreenName)
        {
            case "Preclose":
                ActivateOverlayScreen(ScreenName, Preclose);
                break;
            case "IngamePause":
                ActivateOverlayScreen(ScreenName, IngamePause);
                break;
            case "Loading":
                ActivateOverlayScreen(ScreenName, Loading);
                break;
            case "ControlSelect":
                ActivateOverlayScreen(ScreenName, ControlSelect);
                break;
            case "HUD":
                ActivateOverlayScreen(ScreenName, HUD);
                break;
            case "HUD_Cockpit":
                ActivateOverlayScreen(ScreenName, HUD_Cockpit);
                break;
            case "LevelComplete":
                ActivateOverlayScreen(ScreenName, LevelComplete);
                break;
            case "LevelFailed":
                ActivateOverlayScreen(ScreenName, LevelFailed);
                break;
            case "Map":
                ActivateOverlayScreen(ScreenName, Map);
                break;
        }

        // Pause, win and fail overlays bring back the stats bar and ad; every other overlay hides
        // them.
        switch (ScreenName)
        {
            case "IngamePause":
            case "LevelComplete":
            case "LevelFailed":
                StatsBar.SetActive(true);
                BottomAd.SetActive(true);
                TopStatsManager.Instance.UpdateStats();
                break;
            default:
                StatsBar.SetActive(false);
                BottomAd.SetActive(false);    
                break;
        }

        switch(ScreenName)
        {
            case "HUD":
            case "HUD_Cockpit":
                // HUD overlays lock orientation only when accelerometer controls are on; any other
                // overlay unlocks it.
                if (Persistent.Instance.isAccelerometerControls)
                    Persistent.Instance.LockOrientation();
                else
                    Persistent.Instance.UnLockOrientation();
                break;
            default:
                Persistent.Instance.UnLockOrientation();    
                break;
        }
    }

    /// <summary>
    /// With no argument the top overlay is hidden and popped. A name pops that overlay if it is in
    /// the stack; a name not in the stack hides nothing, but the bars and orientation are still
    /// recomputed. "ALL" pops the top and then recurses until the stack is empty.
    /// </summary>
    public void RemoveOverlayScreen(string ForceRemove = null)
    {
        if(ActiveOverlayScreens.Count > 0)
        {
            string RemoveScreenName = string.Empty;

            if (ForceRemove != null && ForceRemove != "ALL")
            {
                if (ActiveOverlayScreens.IndexOf(ForceRemove) != -1)
                    RemoveScreenName = ForceRemove;
            }
            else
            {
                RemoveScreenName = ActiveOverlayScreens[ActiveOverlayScreens.Count - 1];
            }

            switch (RemoveScreenName)
            {
                case "Preclose":
                    Preclose.SetActive(false);
                    break;
                case "IngamePause":
                    IngamePause.SetActive(false);
                    break;
                case "Loading":
                    Loading.SetActive(false);
                    break;
                case "ControlSelect":
                    ControlSelect.SetActive(false);
                    break;
                case "HUD":
                    HUD.SetActive(false);
                    break;
                case "HUD_Cockpit":
                    HUD_Cockpit.SetActive(false);
                    break;
                case "LevelComplete":
                    LevelComplete.SetActive(false);
                    break;
                case "LevelFailed":
                    LevelFailed.SetActive(false);
                    break;
                case "Map":
                    Map.SetActive(false);
                    break;
            }

            // Walks from the top, so if a name occurs more than once the most recent entry is the
            // one removed.
            for (int i = ActiveOverlayScreens.Count - 1; i >= 0; i--)
            {
                if (ActiveOverlayScreens[i] == RemoveScreenName)
                {
                    ActiveOverlayScreens.RemoveAt(i);
                    break;
                }
            }
        }

        // The bars and orientation now follow the overlay left on top, using the same rules as
        // AddOverlayScreen.
        if (ActiveOverlayScreens.Count > 0)
        {
            switch (ActiveOverlayScreens[ActiveOverlayScreens.Count - 1])
            {
                case "IngamePause":
                case "LevelComplete":
                case "LevelFailed":
                    StatsBar.SetActive(true);
                    BottomAd.SetActive(true);
                    TopStatsManager.Instance.UpdateStats();
                    break;
                default:
                    StatsBar.SetActive(false);
                    BottomAd.SetActive(false); 
                    break;
            }

            switch (ActiveOverlayScreens[ActiveOverlayScreens.Count - 1])
            {
                case "HUD":
                case "HUD_Cockpit":
                    if (Persistent.Instance.isAccelerometerControls)
                        Persistent.Instance.LockOrientation();
                    else
                        Persistent.Instance.UnLockOrientation();
                    break;
                default:
                    Persistent.Instance.UnLockOrientation();
                    break;
            }
        }
        else
        {
            // No overlays remain, so the base screen's rules from SetScreen apply again.
            switch (CurrentScreenName)
            {
                case "LevelSelection":
                case "GamemodeSelection":
                case "PlaneSelection":
                    StatsBar.SetActive(true);
                    BottomAd.SetActive(true);
                    TopStatsManager.Instance.UpdateStats();
                    break;
                case "MainMenu":
                    StatsBar.SetActive(false);
                    BottomAd.SetActive(true);
                    break;
                default:
                    StatsBar.SetActive(false);
                    BottomAd.SetActive(false);
                    break;
            }

            Persistent.Instance.UnLockOrientation();
        }

        // Each recursive call pops one more overlay; three overlays take three calls before the
        // Count check stops it.
        if (ForceRemove == "ALL" && ActiveOverlayScreens.Count > 0)
            RemoveOverlayScreen("ALL");
    }

    /// <summary>
    /// SetScreen stores the screen being left as PreviousScreen, so repeated calls toggle: after
    /// MainMenu then LevelSelection, one call shows MainMenu and a second shows LevelSelection
    /// again.
    /// </summary>
    public void GoBackPrevious()
    {
        if (!string.IsNullOrEmpty(PreviousScreen))
            SetScreen(PreviousScreen);
    }
}
