/*
 * Drives the 3D cockpit instruments each frame from Cockpit_PlaneScript while the cockpit is
 * shown. Update reads pitch, roll, altitude and engine percent, then clamps and rescales them. It
 * drains fuel and stops the engine when the tank is empty. It then eases each gauge toward its
 * target with a Lerp scaled by delta time. Fire and low-fuel warnings go through
 * CockpitLightManager and the indicator's material colour, and ShowCockpit switches all of this on
 * or off through isActive.
 */
using UnityEngine;

public class CockpitManager : MonoBehaviour
{
	public static CockpitManager Instance;
	
	public GameObject Cockpit;
	
	public GameObject Altimeter_long;
	public GameObject Altimeter_short;
	public GameObject PFDInnerCircle;
	public GameObject TurnCoordinatorBall;
	public GameObject TurnCoordinatorPlane;
	public GameObject FrontLiftNeedle;
	public GameObject SpeedometerNeedle;
	public GameObject FuelNeedle;
	public GameObject Compass;
	public GameObject LowFuelIndicator;
	
	public Light InteriorLights;
	public Light ExteriorLights;
	
	public float Altitude;
	public float Speed;
	public float FuelLevel = 1f;
	public float PlaneXRotation;
	public float PlaneZRotation;
	private float LastDistance = -1f;
	
	private Material PFDICMaterial;
	
	private Vector3 JoystickInitialPosition;
	
	private Color LowFuelInitialColor;
	
	/// <summary>
	/// Holds the colour state last applied to the indicator: 0 normal, 1 orange, 2 red. The
	/// material is rewritten only when this changes.
	/// </summary>
	private int LowFuelState = 0;
	
	private bool isActive = false;
	
	/// <summary>
	/// Flips every frame so that gauges held at their limit jitter.
	/// </summary>
	private bool SpeedJumpState = false;
	
	//Debug statistics
	
	private float DebugFuelLastedTime = 0f;
	
	void Awake()
	{
		Instance = this;
		
		// Cached so Update can scroll the texture offset every frame without a lookup.
		PFDICMaterial = PFDInnerCircle.GetComponent<Renderer>().material;
		
		LowFuelInitialColor = LowFuelIndicator.renderer.material.GetColor("_Color");
	}
	
	/// <summary>
	/// An engine fire adds a flashing "engfire" light to "firewarn". Clearing the fire turns both
	/// lights off whatever isEngine is.
	/// </summary>
	public void SetFireState(bool isFire, bool isEngine)
	{
		if(isFire)
		{
			CockpitLightManager.Instance.SetLightFlash("firewarn", 0.2f);
			
			if(isEngine)
			{
				CockpitLightManager.Instance.SetLightFlash("engfire", 0.2f);
			}
			
			SoundHandler.playClip(SoundHandler.self.clip_firealarm, true, true, 1.0f);
		}
		else
		{
			CockpitLightManager.Instance.SetLight("firewarn", false);
			CockpitLightManager.Instance.SetLight("engfire", false);
			
			SoundHandler.playClip(SoundHandler.self.clip_firealarm, false, false, 1.0f);
		}
	}
	
	void SetFuelState(int StateID)
	{
		LowFuelState = StateID;
		
		switch(StateID)
		{
		case 0:
		default:
			LowFuelIndicator.renderer.material.SetColor("_Color", LowFuelInitialColor);
			break;
		case 1:
			LowFuelIndicator.renderer.material.SetColor("_Color", new Color(1.0f, 0.27f, 0f));
			break;
		case 2:
			LowFuelIndicator.renderer.material.SetColor("_Color", new Color(1.0f, 0f, 0f));
			break;
		}
	}
	
	void Update()
	{
		// Nothing is read or animated until ShowCockpit(true) sets isActive.
		if(!isActive) return;
		Cockpit_PlaneScript cps = Cockpit_PlaneScript.Instance;
		
		// Engine locked off on the ground at 5% of max speed or less ends the run, once.
		if(GamemodeManager.Instance.IsPlaying && cps.onGround && cps.EngineLockedOff && (cps.forwardSpeed / cps.maxSpeed) <= 0.05f)
		{
			BodyTrigger.Instance.doCrash(3);
		}
		
		PlaneXRotation = Cockpit_PlaneScript.Instance.getPitchDegrees();
		PlaneZRotation = Cockpit_PlaneScript.Instance.getRollDegrees();
		Altitude = Cockpit_PlaneScript.Instance.altitude;
		Speed = Mathf.Clamp(Cockpit_PlaneScript.Instance.enginePercent, 0.0f, 1.0f);
		
		SpeedJumpState = !SpeedJumpState;
		
		// At 99% or more the value alternates by ±0.03 each frame, so a full-throttle needle
		// shakes at the top. For example, 1.0 becomes 0.97 then 1.03, about 281 and 299 after
		// scaling by 290.
		if(Speed >= 0.99f)
			Speed += (SpeedJumpState ? -0.03f : 0.03f);
		
		Speed *= 290f;
		
		PlaneZRotation = Mathf.Clamp(PlaneZRotation, -25f, 25f);
		PlaneXRotation = Mathf.Clamp(PlaneXRotation, -40f, 40f);
		
		Altitude = Mathf.Clamp(Altitude, 0f, 2500f);

		// The same jitter applies at the altitude limit: a maxed reading alternates between 2480
		// and 2520.
		if(Altitude >= 2500f)
			Altitude += (SpeedJumpState ? -20f : +20f);
		
		// Turns altitude into degrees for the long hand; for example, 2500 becomes about 3600. The
		// short hand below turns a tenth of that.
		Altitude /= 0.6944444f;
		
		if(Cockpit_PlaneScript.Instance.EngineStarted)
		{
			// The burn rate scales with the throttle lever's vertical movement. At 1.0, a full
			// tank empties in 200 seconds (1 / 0.005).
			if(!Persistent.Instance.UnlimitedFuel)
				FuelLevel = Mathf.Clamp(FuelLevel -= (Lever_3DNGUI.Instance.PercentMovement.y) * 0.005f * Time.deltaTime, 0f, 1f);
		
			//Turn off the engines in case of empty fuel tank
			if(FuelLevel <= 0.0f)
			{
				// A forced stop locks the engine off, so the run ends once the plane is down and slow.
				Cockpit_PlaneScript.Instance.ToggleEngine(true);
				
				TutorialManager.Instance.DisplaySuperBottomMessage(FPLocalization.Instance.GetTS("outOfFuel"), 2, 2, 5.0f);
			}
			
			//Update LowFuelIndicator
			int TargetState = FuelLevel > 0.2f ? 0 : FuelLevel > 0.0f ? 1 : 2;
			
			// Fuel above 0.2 is state 0, fuel above 0 up to 0.2 is state 1, and an empty tank is
			// state 2.
			if(LowFuelState != TargetState)
				SetFuelState(TargetState);
		}
		
		// Lerp factors proportional to deltaTime ease each gauge toward its target. At 60 fps, a
		// factor of 10 closes about a sixth of the gap each frame.
		Altimeter_long.transform.localRotation = Quaternion.Lerp(Altimeter_long.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Altitude)), 10f * Time.deltaTime);
		Altimeter_short.transform.localRotation = Quaternion.Lerp(Altimeter_short.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Altitude / 10f)), 10f * Time.deltaTime);
		PFDICMaterial.SetTextureOffset("_MainTex", Vector2.Lerp(PFDICMaterial.GetTextureOffset("_MainTex"), new Vector2(0, -(PlaneXRotation / 230)), Time.deltaTime));
		PFDInnerCircle.transform.localRotation = Quaternion.Lerp(PFDInnerCircle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, -PlaneZRotation)), Time.deltaTime);
		
		SpeedometerNeedle.transform.localRotation = Quaternion.Lerp(SpeedometerNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, Mathf.Abs(Speed))), 6f * Time.deltaTime);
		// Fuel from 0 to 1 maps to -50 to +50 degrees.
		FuelNeedle.transform.localRotation = Quaternion.Lerp(FuelNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, (FuelLevel - 0.5f) * 100f)), Time.deltaTime);

		TurnCoordinatorBall.transform.localRotation = Quaternion.Lerp(TurnCoordinatorBall.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, PlaneZRotation / 1.6f)), Time.deltaTime);
		TurnCoordinatorPlane.transform.localRotation = Quaternion.Lerp(TurnCoordinatorPlane.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, -(PlaneZRotation / 1.6f))), Time.deltaTime);
		FrontLiftNeedle.transform.localRotation = Quaternion.Lerp(FrontLiftNeedle.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, -PlaneXRotation * 4.2f)), Time.deltaTime);
		
		// The compass is not smoothed: it copies the body's yaw directly.
		Compass.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Cockpit_PlaneScript.Instance.body.transform.eulerAngles.y));
	}
	
	public void ShowCockpit(bool State)
	{
		Cockpit.SetActive(State);
		isActive = State;
	}
}
