/*
 * Keeps a name-to-button lookup and reacts to the button states that ButtonHandler reports.
 * SetButton passes a state to a named button, which then calls back NotifyButtonChange. That
 * method plays a click, pitched by whether the button is pressed or released, and then runs the
 * action for that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ButtonManager : MonoBehaviour
{
	public static ButtonManager Instance;

	public List<ButtonHandler> ButtonRefID = new List<ButtonHandler>();

	public List<string> ButtonRefString = new List<string>();

	public Dictionary<string, ButtonHandler> ButtonReference = new Dictionary<string, ButtonHandler>();

	private int ComsRandNum;
	private void Awake()
	{
		ButtonManager.Instance = this;
		// The two inspector lists are paired by index. ButtonRefString needs at least as many
		// entries as ButtonRefID, and a repeated name makes Add throw.
		for (int i = 0; i < this.ButtonRefID.Count; i++)
		{
			this.ButtonReference.Add(this.ButtonRefString[i], this.ButtonRefID[i]);
		}
	}

	public void SetButton(string ButtonName, bool State)
	{
		// An unknown name logs a warning instead of throwing.
		if (this.ButtonReference.ContainsKey(ButtonName))
		{
			this.ButtonReference[ButtonName].SetButton(State);
		}
		else
		{
			Debug.LogWarning("Button: " + ButtonName + " was not found for SetButton!");
		}
	}

	public void NotifyButtonChange(string ButtonName, bool State)
	{
		switch (ButtonName)
		{
		case "EngineToggle":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 0.9f : 1.2f);
			if (!State)
			{
				Cockpit_PlaneScript.Instance.ToggleEngine(false);
			}
			break;
		case "Pause":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			if (!State)
			{
				// The pause event runs only on release, when State is false.
				EventManager.Instance.RunEvent(EventManager.ButtonType.IngamePause, 0, false, null, null, null, null, null, null);
			}
			break;
		case "Help":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			if (!State)
			{
				Debug.Log("This doesn't exist yet!");
			}
			break;
		case "SwitchCam1":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			// Each SwitchCam button docks the camera to point 0, 1 or 2, on both press and
			// release.
			DockToCameraPoint.Instance.SwitchToDockPoint(0);
			break;
		case "SwitchCam2":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			DockToCameraPoint.Instance.SwitchToDockPoint(1);
			break;
		case "SwitchCam3":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			DockToCameraPoint.Instance.SwitchToDockPoint(2);
			break;
		case "coms":
			SoundHandler.playClip(SoundHandler.self.clip_buttonClick, true, false, (!State) ? 1.3f : 1.4f);
			Cockpit_PlaneScript.Instance.ChangeComsState(State);
			CockpitLightManager.Instance.SetLight("coms", State);
			SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, (!State) ? 0.8f : 1f);
			if (State)
			{
				// Random.Range with int arguments leaves out the upper bound, so this picks 1 to
				// 4, one for each announcement clip below.
				this.ComsRandNum = Mathf.RoundToInt(UnityEngine.Random.Range(1, 5));
			}
			// The number drawn when coms turned on is kept, so turning coms off calls the same
			// clip again with State false.
			switch (this.ComsRandNum)
			{
			case 1:
				SoundHandler.playClip(SoundHandler.self.clip_pilotpassedlongisland, State, false, 1f);
				break;
			case 2:
				SoundHandler.playClip(SoundHandler.self.clip_pilotpreparecabin, State, false, 1f);
				break;
			case 3:
				SoundHandler.playClip(SoundHandler.self.clip_pilotthankpassengers, State, false, 1f);
				break;
			case 4:
				SoundHandler.playClip(SoundHandler.self.clip_pilotweather, State, false, 1f);
				break;
			}
			break;
		default:
			Debug.LogWarning("Switch notification for unknown switch!");
			break;
		}
	}
}
