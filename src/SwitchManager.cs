/*
 * Routes switch changes by name: Awake builds a name-to-handler map, SetSwitch forwards to that
 * handler, and the handler calls NotifySwitchChange back, whose return value decides whether the
 * switch really changes. NotifySwitchChange drives cockpit lights, plane state and click sounds
 * taken from SoundHandler.self.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchManager : MonoBehaviour {

	public static SwitchManager Instance;
	
	//Try to simulate how an indextable would be in c++
	public List<SwitchHandler> SwitchRefID = new List<SwitchHandler>();
	public List<string> 	SwitchRefString = new List<string>();
	
	public Dictionary<string,SwitchHandler> SwitchReference = new Dictionary<string,SwitchHandler>();	
	
	// Use this for initialization
	void Awake () {
		Instance = this;
		// Pairs the two lists by index, so they must be the same length and the names unique,
		// since Dictionary.Add throws on a repeated key.
		for(int i=0;i<SwitchRefID.Count;i++){
			SwitchReference.Add(SwitchRefString[i],SwitchRefID[i]);
		}
	}
	
	public void SetSwitch(string SwitchName, bool State, bool IsManual=true){
		if(SwitchReference.ContainsKey(SwitchName)){
			SwitchReference[SwitchName].SetSwitch(State,IsManual);
		}else{
			Debug.LogWarning("Switch: "+SwitchName+" was not found for SetSwitch!");
		}
	}
	
	public bool NotifySwitchChange(string SwitchName, bool State, bool IsManual){		
		switch(SwitchName){
		case "chatterToggle":
			if (IsManual)
			{
				// The same seatbelt clip at a different pitch tells on from off, here 1.2 against
				// 1.1.
				SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, (State ? 1.2f : 1.1f));
			}
			break;
			
		case "coms":
			CockpitLightManager.Instance.SetLight("coms",State);
			if(IsManual==true)
                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, (State ? 1.1f : 1.0f));
			break;
		case "door":
			
			// A manual change goes through only when slow, on the ground and with the lever at or
			// below zero; non-manual calls always apply.
			if((Cockpit_PlaneScript.Instance.forwardSpeed <= 10f && Cockpit_PlaneScript.Instance.onGround && Lever_3DNGUI.Instance.PercentMovement.y <= 0f) || !IsManual)
			{
				CockpitLightManager.Instance.SetLight("door",State);
				Cockpit_PlaneScript.Instance.ChangeDoorState(State, IsManual);
				if(IsManual==true)
                    SoundHandler.playClip(SoundHandler.self.clip_switch, true, false, 1f);
			}
			else
			{
				// Switching off in that situation is refused by returning false, so the switch
				// stays put; switching on is only logged and still returns true, so the handler
				// flips without touching the light or door state.
				if(!State)
				{
					return false;
				}
				GoogleAnalytics.Instance.LogError("Player is moving without the door being locked!", false);
			}
			break;
		case "seatbelts":
			CockpitLightManager.Instance.SetLight("seatbelts",State);
			Cockpit_PlaneScript.Instance.ChangeSeatbeltState(State, IsManual);
			if(IsManual==true)
			{
                SoundHandler.playClip(SoundHandler.self.clip_seatbelt, true, false, (State ? 1f : 0.8f));
                SoundHandler.playClip(SoundHandler.self.clip_switch, true, false, 1f);
			}
			break;
		
		case "batttemp":
			// Warnings flash while on and are set steadily off when cleared.
			if(State){
				CockpitLightManager.Instance.SetLightFlash("batttemp",0.2f);
			}else{
				CockpitLightManager.Instance.SetLight("batttemp",State);
			}
			break;
		case "firewarn":
			if(State){
				CockpitLightManager.Instance.SetLightFlash("firewarn",0.2f);
			}else{
				CockpitLightManager.Instance.SetLight("firewarn",State);
			}
			break;
		case "engfire":
			if(State){
				CockpitLightManager.Instance.SetLightFlash("engfire",0.2f);
			}else{
				CockpitLightManager.Instance.SetLight("engfire",State);
			}
			break;
		case "lowalt":
			if(State){
				CockpitLightManager.Instance.SetLightFlash("lowalt",0.2f);
			}else{
				CockpitLightManager.Instance.SetLight("lowalt",State);
			}
			break;
		case "highalt":
			if(State){
				CockpitLightManager.Instance.SetLightFlash("highalt",0.2f);
			}else{
				CockpitLightManager.Instance.SetLight("highalt",State);
			}			
			break;
		// Unknown names still return true, so the handler flips anyway.
		default:			
			Debug.LogWarning("Switch notification for unknown switch!");
			break;
		}
		return true;
	}
}
