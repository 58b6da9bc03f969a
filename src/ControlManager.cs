using UnityEngine;

// Turns the player's input (on-screen joystick or device tilt, throttle lever, arrow keys) into
// the values the flight scripts read each frame, and shows the HUD controls that fit.
public class ControlManager : MonoBehaviour {
	
	public static ControlManager Instance;
	
	// Magnitudes from 0 to 1; the Pressed flags give the direction.
	public float HorzAmount { get; private set; }
	public float VertAmount { get; private set; }
	public float ThrottleAmount { get; private set; }
	public bool IsThrottleDown { get { return ThrottleAmount > 0f; } }
	
	public bool LeftPressed { get; private set; }
	public bool RightPressed { get; private set; }
	public bool UpPressed { get; private set; }
	public bool DownPressed { get; private set; }
	
	// Held while Brake_NGUI is pressed.
	public bool IsBrakeActive { get; set; }
	public bool IsGearForward { get; private set; }
	
	const float DeadZone = 0.1f;
	// A tilt of 0.5g (about 30 degrees) gives full deflection.
	const float TiltScale = 2f;
	
	float TiltCenterY;
	bool LastInAir;
	
	void Awake() {
		Instance = this;
		IsGearForward = true;
	}
	
	void Update() {
		Vector2 Stick = Vector2.zero;
		
		if(Persistent.Instance.isAccelerometerControls) {
			Vector3 Accel = Input.acceleration;
			// Tilting the device back from where it was held when the controls were chosen pulls
			// the nose up (down on the stick).
			Stick = new Vector2(Accel.x * TiltScale, (TiltCenterY - Accel.y) * TiltScale);
		} else if(Joystick_NGUI.Instance) {
			Stick = Joystick_NGUI.Instance.PercentMovement;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow)) Stick.x = -1f;
		if(Input.GetKey(KeyCode.RightArrow)) Stick.x = 1f;
		if(Input.GetKey(KeyCode.UpArrow)) Stick.y = 1f;
		if(Input.GetKey(KeyCode.DownArrow)) Stick.y = -1f;
		
		HorzAmount = Mathf.Clamp01(Mathf.Abs(Stick.x));
		VertAmount = Mathf.Clamp01(Mathf.Abs(Stick.y));
		LeftPressed = Stick.x < -DeadZone;
		RightPressed = Stick.x > DeadZone;
		UpPressed = Stick.y > DeadZone;
		DownPressed = Stick.y < -DeadZone;
		
		if(IsCockpit())
			ThrottleAmount = Lever_3DNGUI.Instance ? Lever_3DNGUI.Instance.PercentMovement.y : 0f;
		else
			ThrottleAmount = Lever_NGUI.Instance ? Lever_NGUI.Instance.LeverUIScroll.value : 0f;
		
		// The arcade HUD changes when the plane leaves or touches the ground.
		if(Motorcycle_Controller.Instance && NGUI_ScreenManager.Instance.IsOverlayVisible("HUD")
			&& LastInAir == Motorcycle_Controller.Instance.onGround)
			UpdateArcadeHUD();
	}
	
	bool IsCockpit() {
		return GamemodeManager.Instance.CurrentGamemode >= 0 && GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 2;
	}
	
	public void SetGear(bool Forward) {
		IsGearForward = Forward;
	}
	
	public void UpdateUIState() {
		TiltCenterY = Input.acceleration.y;
		
		if(Joystick_NGUI.Instance)
			Joystick_NGUI.Instance.SetJoystickEnabled(!Persistent.Instance.isAccelerometerControls);
		
		if(!IsCockpit())
			UpdateArcadeHUD();
	}
	
	// Brake and gear work on the ground; in the air the gear hides and the boost cheat turns the
	// brake into a boost button. Showing the gear again refreshes its sprite.
	void UpdateArcadeHUD() {
		LastInAir = Motorcycle_Controller.Instance && !Motorcycle_Controller.Instance.onGround;
		
		int Mode = GamemodeManager.Instance.CurrentGamemode;
		bool Boost = LastInAir && ((Persistent.Instance.BoostEnabledMode0 && Mode == 0) || (Persistent.Instance.BoostEnabledMode4 && Mode == 4));
		
		if(Brake_NGUI.Instance) {
			if(Boost) Brake_NGUI.Instance.HideBrake();
			else Brake_NGUI.Instance.ShowBrake();
		}
		
		if(Boost_NGUI.Instance) {
			if(Boost) Boost_NGUI.Instance.ShowBoost();
			else Boost_NGUI.Instance.HideBoost();
		}
		
		if(Gear_NGUI.Instance) {
			if(LastInAir) Gear_NGUI.Instance.HideGear();
			else Gear_NGUI.Instance.ShowGear();
		}
	}
}
