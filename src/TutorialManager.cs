/*
 * Shows and hides tutorial text, the sprite for each tutorial ID, and a separate priority-ranked
 * super-bottom message for each game mode. All of this state lives in one TutorialData entry per
 * mode, indexed by mode ID. Callers use DisplayTutorial and DisplaySuperBottomMessage. Update
 * counts down tutorials scheduled for auto-removal and the current mode's timed super-bottom
 * message, then calls RemoveTutorial or RemoveSuperBottomMessage. ClearTutorials, which also runs
 * on disable, drops every pending removal and hides text, sprites and super-bottom messages for
 * one mode or for all of them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pending auto-removal: which tutorial and mode to hide, and the seconds left before Update
/// hides it.
/// </summary>
public class TutorialScheduledData
{
	public int ModeID;
	public int TutorialID;
	public float RemTime;
	
	public TutorialScheduledData(int inTutorialID, int inModeID, float inRemTime)
	{
		this.TutorialID = inTutorialID;
		this.ModeID = inModeID;
		this.RemTime = inRemTime;
	}
}

/// <summary>
/// UI references and super-bottom state for one mode; ModeTutorialData holds one of these per mode.
/// </summary>
[System.Serializable]
public class TutorialData
{
	public UITweener TutorialTextTween;
	public UILabel TutorialLabel;
	public UITweener SuperBottomTextTween;
	public UILabel SuperBottomTextLabel;
	
	/// <summary>
	/// Indexed by tutorial ID; null entries are skipped when showing or hiding.
	/// </summary>
	public List<GameObject> TutorialSprites = new List<GameObject>();
	
	/// <summary>
	/// The active super-bottom message's priority and countdown; the countdown only runs while
	/// IsSuperBottomTimed is true.
	/// </summary>
	private float m_CurSuperBottomTimeRem;
	private int m_CurSuperBottomPriorityLevel;
	private bool m_SuperBottomActive;
	private bool m_IsSuperBottomTimed;
	
	public float CurSuperBottomTimeRem
	{
		get { return this.m_CurSuperBottomTimeRem; }
		set { this.m_CurSuperBottomTimeRem = value; }
	}
	public int CurSuperBottomPriorityLevel
	{
		get { return this.m_CurSuperBottomPriorityLevel; }
		set { this.m_CurSuperBottomPriorityLevel = value; }
	}
	public bool SuperBottomActive
	{
		get { return this.m_SuperBottomActive; }
		set { this.m_SuperBottomActive = value; }
	}
	public bool IsSuperBottomTimed
	{
		get { return this.m_IsSuperBottomTimed; }
		set { this.m_IsSuperBottomTimed = value; }
	}
}

public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;
	
	// Cockpit hints: _TutSide is the hint's TutorialID (its sprite) or, for FullMid, the tutorial set of the
	// cockpit modes; _TutIdx.Hints is that set and the others are super-bottom priorities.
	public enum _TutSide { Left, Center, Right, Accelerometer, Altimeter, Joystick, Tilt, GroundDistance, GearUp, Airport, Approach, GearDown, LandingAltitude, EndingZone, LowOnly, LowFollowUp, NoTakeoff, MidUp, FullMid = 2 }
	public enum _TutIdx { PlaneSpecific = 1, Hints = 2, Warnings = 3 }
	
	public List<GameObject> TutorialSprites = new List<GameObject>();
	
	public List<TutorialData> ModeTutorialData = new List<TutorialData>();
	
	/// <summary>
	/// Holds at most one entry per TutorialID and ModeID pair, since DisplayTutorial resets an
	/// existing entry instead of adding a second.
	/// </summary>
	private List<TutorialScheduledData> ScheduledRemoval = new List<TutorialScheduledData>();
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnDisable()
	{
		ClearTutorials();
	}
	
	void Update()
	{
		for (int i = 0; i < ScheduledRemoval.Count; i++) {
			ScheduledRemoval[i].RemTime -= Time.deltaTime;
			if (ScheduledRemoval[i].RemTime <= 0) {
				RemoveTutorial(ScheduledRemoval[i].TutorialID, ScheduledRemoval[i].ModeID);
				// Decrementing i after RemoveAt stops the entry that shifts into slot i from being
				// skipped.
				ScheduledRemoval.RemoveAt(i--);
			}
		}
		
		// Only the current mode's super-bottom timer counts down. Other modes keep their remaining
		// time, and with no mode set (-1) none counts down.
		int CurMode = GamemodeManager.Instance.CurrentGamemode;
		if (CurMode >= 0 && ModeTutorialData[CurMode].SuperBottomActive && ModeTutorialData[CurMode].IsSuperBottomTimed) {
			ModeTutorialData[CurMode].CurSuperBottomTimeRem -= Time.deltaTime;
			
			if (ModeTutorialData[CurMode].CurSuperBottomTimeRem <= 0f) {
				RemoveSuperBottomMessage(CurMode);
			}
		}
	}
	
	/// <summary>
	/// Returns the index of the pending removal for this pair, or -1 if there is none.
	/// </summary>
	private int HasGotTutorialID(int TutorialID, int ModeID)
	{
		for (int i = 0; i < ScheduledRemoval.Count; i++) {
			if (ScheduledRemoval[i].TutorialID == TutorialID && ScheduledRemoval[i].ModeID == ModeID) {
				return i;
			}
		}
		return -1;
	}
	
	public void DisplayTutorial(string TutorialMessage, int TutorialID, int ModeID, float AutoRemoveTime = 0.0f)
    {
		// Each mode has one text label, so a new message replaces any tutorial text already shown.
		ModeTutorialData[ModeID].TutorialTextTween.gameObject.SetActive(true);
        ModeTutorialData[ModeID].TutorialTextTween.PlayForward();

        ModeTutorialData[ModeID].TutorialLabel.text = TutorialMessage;
		
		// IDs of 90 and above show only text, with no sprite.
		if (TutorialID < 90) { //reserve ids for superbottom messages
			if (ModeID < ModeTutorialData.Count) {
				if (ModeTutorialData[ModeID].TutorialSprites[TutorialID] != null)
				{
					ModeTutorialData[ModeID].TutorialSprites[TutorialID].SetActive(true);
				}
			}
		}
		
		// Example: show ID 3 in mode 0 for 5 s, then show it again 2 s later for 5 s. The pending
		// entry resets to 5 s, so it hides 7 s after the first call. Zero or less leaves the
		// tutorial up until it is removed.
		if (AutoRemoveTime > 0) {
			if (HasGotTutorialID(TutorialID, ModeID) >= 0) {
				ScheduledRemoval[HasGotTutorialID(TutorialID, ModeID)].RemTime = AutoRemoveTime;
			} else {
				ScheduledRemoval.Add(new TutorialScheduledData(TutorialID, ModeID, AutoRemoveTime));
			}
		}
    }
	
	public void DisplaySuperBottomMessage(string Message, int ModeID, int PriorityLevel, float DisplayTime = 0f)
	{
		if (ModeTutorialData[ModeID].SuperBottomTextLabel == null || ModeTutorialData[ModeID].SuperBottomTextTween == null) {
			return;
		}
		
		// A new message replaces an active one only at equal or higher priority. With priority 2
		// shown, a priority 1 message is ignored and another priority 2 message replaces it.
		if (!ModeTutorialData[ModeID].SuperBottomActive || PriorityLevel >= ModeTutorialData[ModeID].CurSuperBottomPriorityLevel) {
			ModeTutorialData[ModeID].SuperBottomTextLabel.text = Message;
			ModeTutorialData[ModeID].SuperBottomTextTween.PlayForward();
			
			ModeTutorialData[ModeID].SuperBottomActive = true;
			ModeTutorialData[ModeID].CurSuperBottomPriorityLevel = PriorityLevel;
			// A DisplayTime of 0 or less keeps the message up until RemoveSuperBottomMessage is
			// called.
			ModeTutorialData[ModeID].IsSuperBottomTimed = DisplayTime > 0f ? true : false;
			ModeTutorialData[ModeID].CurSuperBottomTimeRem = DisplayTime;
		}
	}
	
	public void RemoveSuperBottomMessage(int ModeID)
	{
		if (ModeTutorialData[ModeID].SuperBottomTextTween == null || ModeTutorialData[ModeID].SuperBottomTextLabel == null) {
			return;
		}
		
		ModeTutorialData[ModeID].SuperBottomActive = false;
		ModeTutorialData[ModeID].SuperBottomTextTween.PlayReverse();
		
		// With SuperBottomActive false, the next message is shown whatever its priority.
		ModeTutorialData[ModeID].CurSuperBottomPriorityLevel = 0;
		ModeTutorialData[ModeID].IsSuperBottomTimed = false;
		ModeTutorialData[ModeID].CurSuperBottomTimeRem = 0f;
	}
	
	public void RemoveTutorial(int TutorialID, int ModeID)
	{
		// The text tween reverses whichever ID is removed, since all tutorial IDs of a mode share
		// that one label.
		ModeTutorialData[ModeID].TutorialTextTween.PlayReverse();
        
		if (TutorialID < 90) { //reserve ids for superbottom messages
			if (ModeID < ModeTutorialData.Count) {
				if (ModeTutorialData[ModeID].TutorialSprites[TutorialID] != null)
				{
					ModeTutorialData[ModeID].TutorialSprites[TutorialID].SetActive(false);
				}
			}
		}
	}
	
	public void ClearTutorials(int ModeID = -1)
    {
		// Pending removals are dropped for every mode, even when only one ModeID is cleared.
		ScheduledRemoval.Clear();
		
		if (ModeID >= 0) {
			if (ModeTutorialData[ModeID].TutorialTextTween != null) {
				ModeTutorialData[ModeID].TutorialTextTween.gameObject.SetActive(false);
			}
			
			RemoveSuperBottomMessage(ModeID);
			
			foreach(GameObject Sprite in ModeTutorialData[ModeID].TutorialSprites)
	        {
	            if (Sprite != null)
	            {
	                Sprite.SetActive(false);
	            }
	        }
		}
		else {
			// A negative ModeID, the default, clears every mode.
			for (int i = 0; i < ModeTutorialData.Count; i++) {
				if (ModeTutorialData[i].TutorialTextTween != null) {
					ModeTutorialData[i].TutorialTextTween.gameObject.SetActive(false);
				}
				
				RemoveSuperBottomMessage(i);
				
				foreach(GameObject Sprite in ModeTutorialData[i].TutorialSprites)
		        {
		            if (Sprite != null)
		            {
		                Sprite.SetActive(false);
		            }
		        }
			}
		}
    }
}
