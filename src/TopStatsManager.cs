/*
 * Fills four NGUI labels with planes unlocked and stars earned, shown as collected / possible
 * counts. The counts cover the current game mode, or all modes combined when no mode is set (a
 * negative index). Titles use the localized mode name or "total", and values use localized
 * numbers, each wrapped in NGUI colour tags that [-] closes. Other code reaches it through the
 * static Instance set in Awake and calls UpdateStats to refresh.
 */
using UnityEngine;

public class TopStatsManager : MonoBehaviour {

	public static TopStatsManager Instance;
	
	public UILabel PlanesUnlockedTitle;
	public UILabel PlanesUnlockedValue;
	public UILabel StarsEarnedTitle;
	public UILabel StarsEarnedValue;

	void Awake()
	{
		Instance = this;
	}
	
	void OnEnable()
	{
		// Skips the refresh while either manager is missing, so enabling this object before they
		// exist does not throw.
		if (GamemodeManager.Instance == null || PlaneManager.Instance == null)
			return;
		UpdateStats();
	}

	public void UpdateStats()
	{
		int CurMode = GamemodeManager.Instance.CurrentGamemode;
		
		PlaneManager PM = PlaneManager.Instance;
		StarManager SM = StarManager.Instance;

		// Example: with CurMode 1 the title is the localized name of ModeInfo[1] followed by the
		// planesUnlocked text. With -1 it starts with the total text instead.
		PlanesUnlockedTitle.text = "[3399FF]"+((CurMode >= 0) ? FPLocalization.Instance.GetTS(GamemodeManager.Instance.ModeInfo[CurMode].LocalizationName) : FPLocalization.Instance.GetTS("total")) + "[-] [00FF00]" + FPLocalization.Instance.GetTS("planesUnlocked") + "[-]";
        PlanesUnlockedValue.text = "[00EE00]" + FPLocalization.Instance.LocalizedNumbers((CurMode >= 0) ? PM.GetTotalPlanesUnlockedMode(CurMode) : PM.GetTotalPlanesUnlocked()) + "[-] / [E32D2A]" + FPLocalization.Instance.LocalizedNumbers((CurMode >= 0) ? PM.GetTotalPlanesMode(CurMode) : PM.GetTotalPlanes()) + "[-]";

		StarsEarnedTitle.text = "[3399FF]" + ((CurMode >= 0) ? FPLocalization.Instance.GetTS(GamemodeManager.Instance.ModeInfo[CurMode].LocalizationName) : FPLocalization.Instance.GetTS("total")) + "[-] [00FF00]" + FPLocalization.Instance.GetTS("starsEarned") + "[-]";
		// StarManager's per-mode arrays are indexed by the same mode number as
		// GamemodeManager.ModeInfo.
		StarsEarnedValue.text = "[00EE00]" + FPLocalization.Instance.LocalizedNumbers((CurMode >= 0) ? SM.TotalCollectedStarCountMode[CurMode] : SM.TotalCollectedStarCount) + "[-] / [E32D2A]" + FPLocalization.Instance.LocalizedNumbers((CurMode >= 0) ? SM.TotalPossibleStarCountMode[CurMode] : SM.TotalPossibleStarCount) + "[-]";
	}
}
