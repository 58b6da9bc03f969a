/*
 * Carries out every menu and HUD button action through RunEvent, which switches on the ButtonType
 * and passes control to the screen, gamemode, pause, plane, map, radar, camera, sound and popup
 * singletons. Buttons reach it through the static Instance, which Awake sets. The only state kept
 * between calls is the cheat tap count. Each case reads only the optional arguments it needs.
 */
using UnityEngine;

// Carries out the menu and HUD button actions; each button names its action by ButtonType.
public class EventManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it stays null for anything that calls it before this object has woken.
	/// </summary>
	public static EventManager Instance;
	
	public enum ButtonType {
		GoMainMenu,
		GoGamemodeSelection,
		SelectGamemode,		// AdditionalParam: mode ID
		SelectLevel,		// AdditionalParam: level number (from 1)
		StartLevel,
		SelectControls,		// AdditionalParam: 1 buttons, 2 tilt
		ChangeControls,
		IngamePause,
		IngameResume,
		RestartLevel,
		NextLevel,
		GoBack,
		GoPlaneSelection,
		EquipPlane,			// AdditionalParam: plane ID
		SwitchPage,
		ShowMap,
		HideMap,
		MapZoomIn,
		MapZoomOut,
		RadarZoomIn,
		RadarZoomOut,
		NextCameraMode,
		SwitchHanded,
		ToggleGear,
		SoundOn,
		SoundOff,
		MoreGames,
		ExitPrompt,
		ExitCancel,
		QuitGame,
		QuestionYes,
		QuestionNo,
		IncKeyboardCheat
	}
	
	/// <summary>
	/// Counts hidden-button taps across calls and is set back to 0 on every third tap; nothing else
	/// resets it.
	/// </summary>
	int CheatTaps = 0;
	
	void Awake() {
		Instance = this;
	}
	
	/// <summary>
	/// AdditionalParam defaults to 0, and its meaning depends on the case (see the enum). The extra
	/// UI references are null unless the button passes them.
	/// </summary>
	public void RunEvent(ButtonType Type, int AdditionalParam = 0, bool WasNotPlayerAction = false, UIScrollBar ScrollBar = null,
		UISprite LevelStatusIcon = null, UISprite GamemodeLockBG = null, UILabel StarCount = null,
		UICenterOnChild PageCenterOnChild = null, Transform RequestedPage = null)
	{
		GamemodeManager GMMan = GamemodeManager.Instance;
		NGUI_ScreenManager Screens = NGUI_ScreenManager.Instance;
		
		switch(Type) {
			case ButtonType.GoMainMenu:
				// The level is left from here, so the game is unpaused before the menu screen is
				// set.
				PauseGame.Instance.UnPause();
				GMMan.SetInLevel(false);
				Screens.SetScreen("MainMenu");
				break;
			case ButtonType.GoGamemodeSelection:
				Screens.SetScreen("GamemodeSelection");
				break;
			case ButtonType.SelectGamemode:
				// AdditionalParam indexes ModeInfo in the locked branch, so it must be a valid
				// mode index even when the requirements fail.
				if(GMMan.CheckRequirements(AdditionalParam)) {
					GMMan.SetMode(AdditionalParam);
					Screens.SetScreen("LevelSelection");
				} else {
					MessagePop.Instance.DisplayMessage(FPLocalization.Instance.GetTS(GMMan.ModeInfo[AdditionalParam].LocalizationName), GMMan.GetLockedReason(AdditionalParam));
				}
				break;
			case ButtonType.SelectLevel:
				// A level button shows the lock sprite until the level before it has stars.
				if(LevelStatusIcon != null && LevelStatusIcon.enabled && LevelStatusIcon.spriteName == "lock")
					break;
				GMMan.PrepareLevel(AdditionalParam);
				break;
			case ButtonType.StartLevel:
				GMMan.LoadLevel();
				break;
			case ButtonType.SelectControls:
				Persistent.Instance.SetControlMethod(AdditionalParam);
				GMMan.ControlsSelected();
				break;
			case ButtonType.ChangeControls:
				// -1 marks the chooser as opened by the player (see SetNewControlTitle).
				PlayerPrefs.SetInt("controls_2", -1);
				Screens.AddOverlayScreen("ControlSelect");
				// This overlay opens over the level, so the game is paused along with it, as with
				// IngamePause below.
				PauseGame.Instance.PauseDo();
				break;
			case ButtonType.IngamePause:
				Screens.AddOverlayScreen("IngamePause");
				PauseGame.Instance.PauseDo();
				break;
			case ButtonType.IngameResume:
				// This undoes IngamePause in reverse: the overlay is removed, then the game is
				// unpaused.
				Screens.RemoveOverlayScreen("IngamePause");
				PauseGame.Instance.UnPause();
				break;
			case ButtonType.RestartLevel:
				GMMan.RestartLevel();
				break;
			case ButtonType.NextLevel:
				GMMan.NextLevel();
				break;
			case ButtonType.GoBack:
				Screens.GoBackPrevious();
				break;
			case ButtonType.GoPlaneSelection:
				Screens.SetScreen("PlaneSelection");
				PlaneManager.Instance.UpdatePlaneMenu();
				break;
			case ButtonType.EquipPlane:
				// WasNotPlayerAction goes through unchanged, so PlaneManager can tell a player tap
				// apart from a call made by code.
				PlaneManager.Instance.EquipSelectedPlane(GMMan.CurrentGamemode, AdditionalParam, WasNotPlayerAction);
				break;
			case ButtonType.SwitchPage:
				// Centring on the page scrolls the level list, and its scroll bar turns the page
				// buttons' arrows.
				if(PageCenterOnChild != null)
					PageCenterOnChild.CenterOn(RequestedPage);
				break;
			case ButtonType.ShowMap:
				Screens.AddOverlayScreen("Map");
				// The map focuses on the player only when a motorcycle controller exists in the
				// scene.
				if(Motorcycle_Controller.Instance)
					MapCameraHandler.Instance.FocusOnPlayer();
				break;
			case ButtonType.HideMap:
				Screens.RemoveOverlayScreen("Map");
				break;
			case ButtonType.MapZoomIn:
				MapCameraHandler.Instance.ZoomIn();
				break;
			case ButtonType.MapZoomOut:
				MapCameraHandler.Instance.ZoomOut();
				break;
			case ButtonType.RadarZoomIn:
				MeshRadar.Instance.ZoomIn();
				break;
			case ButtonType.RadarZoomOut:
				MeshRadar.Instance.ZoomOut();
				break;
			case ButtonType.NextCameraMode:
				CameraFollow.Instance.NextCameraMode();
				break;
			case ButtonType.SwitchHanded:
				HandedModeManager.Instance.SwitchHanded();
				// The mode is read after SwitchHanded has run, so the value saved is the new one.
				PlayerPrefs.SetInt("handed", Persistent.Instance.HandedMode);
				break;
			case ButtonType.ToggleGear:
				// Each tap sets the gear to the opposite of its current direction.
				ControlManager.Instance.SetGear(!ControlManager.Instance.IsGearForward);
				break;
			case ButtonType.SoundOn:
				SoundHandler.SetAudioState(true, true);
				break;
			case ButtonType.SoundOff:
				SoundHandler.SetAudioState(false, true);
				break;
			case ButtonType.MoreGames:
				Application.OpenURL(Persistent.Instance.MoreGamesURL);
				break;
			case ButtonType.ExitPrompt:
				Screens.AddOverlayScreen("Preclose");
				break;
			case ButtonType.ExitCancel:
				Screens.RemoveOverlayScreen("Preclose");
				break;
			case ButtonType.QuitGame:
				Application.Quit();
				break;
			case ButtonType.QuestionYes:
				QuestionPop.Instance.SelectAction(true);
				break;
			case ButtonType.QuestionNo:
				QuestionPop.Instance.SelectAction(false);
				break;
			case ButtonType.IncKeyboardCheat:
				// Hidden buttons; each hides itself once tapped, and the third tap opens the cheat
				// entry.
				CheatTaps++;
				// Taps one and two only add to the count. The third tap sets it back to 0 and
				// opens the cheat entry.
				if(CheatTaps >= 3) {
					CheatTaps = 0;
					Persistent.Instance.ShowCheatEntry();
				}
				break;
		}
	}
}
