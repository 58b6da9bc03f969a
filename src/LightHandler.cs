/*
 * Shows, hides or blinks this object's renderer. SetLight stops any blinking. SetFlashing starts
 * toggling visibility every FlashInterval seconds.
 */
using UnityEngine;

public class LightHandler : MonoBehaviour 
{
	Material LightMaterial;
	bool FlashIsActive = false;
	float FlashCounter;
	float FlashSpeed = 1;
	
	Renderer SelfRenderer;
	
	
	// Use this for initialization
	void Awake () 
	{
		SelfRenderer = renderer;
		
		if(!SelfRenderer)
		Debug.LogWarning("Failed to find renderer for LightHandler!", gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(FlashIsActive)
		{
			FlashCounter += Time.deltaTime;
			
			if(FlashCounter >= FlashSpeed)
			{
				// With an interval of 0.5, visibility flips about twice a second. Resetting the
				// counter to 0 drops any leftover time.
				SelfRenderer.enabled = !SelfRenderer.enabled;
				
				FlashCounter = 0;
			}
		}
	}
	
	public void SetFlashing(float FlashInterval)
	{
		FlashIsActive = true;
		FlashSpeed = FlashInterval;
	}
	
	public void SetLight(bool State)
	{
		FlashIsActive = false;
		FlashCounter = 0;
		
		if(SelfRenderer != null)
		SelfRenderer.enabled = State;
	}
}
