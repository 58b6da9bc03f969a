/*
 * Shows and toggles the per-mode cheat on a UI bar. The on/off choice is kept in PlayerPrefs under
 * "FPCheat" plus the current gamemode index. A cheat can only be used once every level of that
 * mode is complete. OnClick flips the stored flag when the cheat is usable; otherwise it forces
 * the flag off and shows the unlock requirement, logging each outcome to analytics. UpdateCheatBar
 * then redraws the label, colours and star icons and copies the effective state into the
 * Persistent flag for modes 0, 2 and 4.
 */
using UnityEngine;

public class CheatBarHandler : MonoBehaviour
{
	public UILabel CheatDesc;
	public UISprite Border;
	public UISprite IconLeft;
	public UISprite IconRight;
	public Color LockedColor;
	public Color UnlockedColor;
	
	/// <summary>
	/// Refreshes on every enable so the bar and the Persistent flag match the stored state whenever
	/// the bar is shown.
	/// </summary>
	void OnEnable()
	{
		UpdateCheatBar();
	}
	
	public void OnClick()
	{
		FPLocalization FPLoc = FPLocalization.Instance;
		GamemodeManager GMMan = GamemodeManager.Instance;
		
		if(CanUseCheat())
		{
			// The state is read back from PlayerPrefs through IsCheatActive, so the message below
			// matches what was just stored.
			SetCheatState(!IsCheatActive());
			
			if(IsCheatActive())
			{
				GoogleAnalytics.Instance.LogEvent("Cheats", "Mode (" + GMMan.CurrentGamemode + ")", "Activated", 0);
				MessagePop.Instance.DisplayMessage(FPLoc.GetTS(SelectedCheatName() + "CheatTitle") + " " + FPLoc.GetTS("activated"), FPLoc.GetTS(SelectedCheatName() + "CheatDescription"));
			}
			else
			{
				GoogleAnalytics.Instance.LogEvent("Cheats", "Mode (" + GMMan.CurrentGamemode + ")", "Deactivated", 0);
				MessagePop.Instance.DisplayMessage(FPLoc.GetTS(SelectedCheatName() + "CheatTitle") + " " + FPLoc.GetTS("deactivated"), FPLoc.GetTS("deactivated"));
			}
		}
		else
		{
			GoogleAnalytics.Instance.LogEvent("Cheats", "Mode (" + GMMan.CurrentGamemode + ")", "Locked", 0);
			GoogleAnalytics.Instance.LogEvent("Cheats Locked Stats", "Mode (" + GMMan.CurrentGamemode + ")", "Levels complete: " + GMMan.GetTotalLevelsComplete(GMMan.CurrentGamemode), 0);
			
			// Clears any stored 1, so a mode that is still locked keeps no active flag.
			SetCheatState(false);
			// The requirement text is built from localized pieces: part one, the mode's
			// TotalLevels as localized digits, the mode's name, part two, then the cheat's name.
			MessagePop.Instance.DisplayMessage(FPLoc.GetTS(SelectedCheatName() + "CheatTitle"),
				FPLoc.GetTS("bothCheatReqPT1")
				+ " "
				+ FPLoc.LocalizedNumbers(GMMan.ModeInfo[GMMan.CurrentGamemode].TotalLevels)
				+ " "
				+ FPLoc.GetTS(GMMan.ModeInfo[GMMan.CurrentGamemode].LocalizationName)
				+ " "
    			+ FPLoc.GetTS("bothCheatReqPT2")
    			+ " "
    			+ FPLoc.GetTS(SelectedCheatName() + "Cheat"));
		}
		
		UpdateCheatBar();
	}
	
	void UpdateCheatBar()
	{
		FPLocalization FPLoc = FPLocalization.Instance;
		CheatDesc.text = FPLoc.GetTS(SelectedCheatName() + "Cheat") + " (" + FPLoc.GetTS(IsCheatActive() ? "activated" : "deactivated") +  ")";
		
		CheatDesc.color = CanUseCheat() ? UnlockedColor : LockedColor;
		Border.color = CanUseCheat() ? UnlockedColor : LockedColor;
		
		// Both icons share one sprite: "star" when unlocked and "star_empty" when locked.
		IconLeft.spriteName = IconRight.spriteName = CanUseCheat() ? "star" : "star_empty";
		
		switch(GamemodeManager.Instance.CurrentGamemode)
		{
		case 0:
			// This is true only when the mode is unlocked and the stored flag is 1, so a stored 1
			// in a locked mode has no effect.
			Persistent.Instance.BoostEnabledMode0 = CanUseCheat() && IsCheatActive();
			break;
		case 2:
			Persistent.Instance.UnlimitedFuel = CanUseCheat() && IsCheatActive();
			break;
		case 4:
			Persistent.Instance.BoostEnabledMode4 = CanUseCheat() && IsCheatActive();
			break;
		}
	}
	
	string SelectedCheatName()
	{
		string ret = string.Empty;
		
		// Modes 0 and 4 share the "boost" key prefix and mode 2 uses "fuel"; any other mode
		// returns string.Empty.
		switch(GamemodeManager.Instance.CurrentGamemode)
		{
		case 0:
			ret = "boost";
			break;
		case 2:
			ret = "fuel";
			break;
		case 4:
			ret = "boost";
			break;
		}
		
		return ret;
	}
	
	bool CanUseCheat()
	{
		GamemodeManager GMMan = GamemodeManager.Instance;
		// The mode unlocks when completed levels reach TotalLevels; for example, 20 of 20 passes
		// and 19 of 20 fails.
		return GMMan.GetTotalLevelsComplete(GMMan.CurrentGamemode) >= GMMan.ModeInfo[GMMan.CurrentGamemode].TotalLevels;
	}
	
	bool IsCheatActive()
	{
		// The key is "FPCheat" plus the mode index, for example "FPCheat2". An unset key reads as
		// 0, so the cheat starts off.
		return PlayerPrefs.GetInt("FPCheat" + GamemodeManager.Instance.CurrentGamemode, 0) == 1;
	}
	
	void SetCheatState(bool IsActive)
	{
		PlayerPrefs.SetInt("FPCheat" + GamemodeManager.Instance.CurrentGamemode, IsActive ? 1 : 0);
	}
}
