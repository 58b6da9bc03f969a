/*
 * Finds cockpit lights by name and forwards flash or on/off requests to their LightHandler. An
 * unknown name logs a warning instead of throwing. Names are mapped to handlers from two inspector
 * lists that Awake pairs by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CockpitLightManager : MonoBehaviour
{
	public static CockpitLightManager Instance;
	
	public List<LightHandler> LightRefID = new List<LightHandler>();
	public List<string> LightRefString = new List<string>();
	public Dictionary<string, LightHandler> LightReference = new Dictionary<string, LightHandler>();
	
	void Awake()
	{
		Instance = this;
		
		// Pairs entry i of each list. LightRefString needs at least as many items as LightRefID,
		// and a repeated name makes Dictionary.Add throw.
		for(int i = 0; i < LightRefID.Count; i++)
			LightReference.Add(LightRefString[i], LightRefID[i]);
	}
	
	public void SetLightFlash(string LightName, float FlashSpeed = 1.0f)
	{
		if(LightReference.ContainsKey(LightName))
		{
			LightReference[LightName].SetFlashing(FlashSpeed);
		}
		else
		{
			Debug.LogWarning("Light: " + LightName + " was not found for SetLightFlash!");
		}
	}
	
	public void SetLight(string LightName, bool State)
	{
		if(LightReference.ContainsKey(LightName))
		{
			LightReference[LightName].SetLight(State);
		}
		else
		{
			Debug.LogWarning("Light: " + LightName + " was not found for SetLight!");
		}
	}
}
