/*
 * Pulses the joystick button until its first touch, then fades the button and background while the
 * stick is not held. Joystick_NGUI calls JoystickTouched on each drag and JoystickStopTouched when
 * a drag ends. OnEnable restores the untouched, pulsing state.
 */
using UnityEngine;

public class JoystickButtonAlpha : MonoBehaviour
{
	public static JoystickButtonAlpha Instance;
	public UISprite JoystickBG;
	public UISprite JoystickButton;
	
	bool _hasBeenTouched;
	public bool hasBeenTouched
	{
		get { return _hasBeenTouched; }
		set { _hasBeenTouched = value; }
	}
	
	//PULSE STUFF
	public float PulseSpeed = 0.2f;
	float PulseVal = 1;
	bool isPulsingUp = true;
	
	//FADE OUT
	public float FadeSpeed = 0.5f;
	float TimeLastTouched;
	float AlphaVal = 1f;
	float OrigBGAlpha;
	float OrigBTAlpha;
	bool isBeingTouched;
	void Awake()
	{
		Instance = this;
		
		OrigBGAlpha = JoystickBG.alpha;
		OrigBTAlpha = JoystickButton.alpha;
	}
	
	void OnEnable()
	{
		hasBeenTouched = false;
		PulseVal = 1;
		isPulsingUp = true;
		
		JoystickButton.transform.localScale = new Vector3(PulseVal,PulseVal,PulseVal);
		JoystickBG.alpha = OrigBGAlpha;
		JoystickButton.alpha = OrigBTAlpha;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!hasBeenTouched)
		{
			//Just pulse large
			float Pulse = PulseSpeed * Time.deltaTime;
			
			// The scale is clamped to the 1 to 1.1 range so the direction flips exactly at each
			// end. Example: with PulseSpeed 0.2, one swing of 0.1 takes about half a second.
			PulseVal = isPulsingUp?
				(PulseVal + Pulse >= 1.1f? 1.1f : PulseVal + Pulse)
				: (PulseVal - Pulse <= 1f? 1f : PulseVal - Pulse);
			
			JoystickButton.transform.localScale = new Vector3(PulseVal,PulseVal,PulseVal);
			
			if(PulseVal >= 1.1f)
			{
				isPulsingUp = false;	
			}
			else
			if(PulseVal <= 1)
			{
				isPulsingUp = true;	
			}
			
		}
		else
		{
			if(!isBeingTouched)
			TimeLastTouched += Time.deltaTime;
			// JoystickTouched sets TimeLastTouched to 0, and it only grows after release, so the
			// fade waits until the stick is let go.
			if(TimeLastTouched >0 && AlphaVal > .2f)
			{
				float FadeOut = FadeSpeed * Time.deltaTime;
				// Example: with FadeSpeed 0.5, AlphaVal falls from 1 to the 0.4 floor in about 1.2
				// seconds. An original alpha of 0.8 then ends at 0.32.
				AlphaVal = (AlphaVal - FadeOut <= .4f)?.4f : AlphaVal - FadeOut;
				
				JoystickButton.alpha = OrigBTAlpha  * AlphaVal;
				JoystickBG.alpha = OrigBGAlpha * AlphaVal;
				
			}
		}
		
	}
	
	/// <summary>
	/// Stops the pulse for good, at normal scale, on the first call. Every call restores full alpha
	/// and holds the fade while the stick is pressed.
	/// </summary>
	public void JoystickTouched()
	{
		if(!hasBeenTouched)
		{
			hasBeenTouched = true;
			JoystickButton.transform.localScale = Vector3.one;	
		}
		
		JoystickButton.alpha = OrigBTAlpha;
		JoystickBG.alpha = OrigBGAlpha;
		TimeLastTouched = 0;
		AlphaVal = 1;
		isBeingTouched = true;
	}
	
	public void JoystickStopTouched()
	{
		isBeingTouched = false;	
	}
}
