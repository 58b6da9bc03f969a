/*
 * Flies a single player vehicle through a Rigidbody, using wheel colliders for ground contact and
 * ControlManager for input. FixedUpdate works out grounded state, engine target, forces,
 * rotations, speed and altitude. Update reads those shared values (enginePercent, onGround,
 * altitude, overWater, forwardSpeed) to drive the part animations, the top-bar text, the no-fly
 * countdown and the tutorial hints. Start places the body at StartPoint, hands camera anchors to
 * CameraFollow, freezes the body and sets the level time limit. A one-second start block then
 * runs, after which FixedUpdate grants control. Hard landings, crash-tagged ground and no-fly
 * timeouts all go to BodyTrigger.doCrash, and OnCrash records the first crash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Motorcycle_Controller : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set by the first Awake. Later copies log an error and destroy their own
	/// GameObject, and Start clears it when the scene is not in play.
	/// </summary>
	public static Motorcycle_Controller Instance;
	// Persistent.HandedMode values: 1 is left-handed, 2 right-handed.
	public static class ControlStyle { public const int Left = 1; }
	public Transform InstancedCamPos;
	/// <summary>
	/// Only ever written in Awake, where it is set to zero.
	/// </summary>
	private float _vehiclePos;

	private bool _crashed;
	private float _forwardSpeed;
	public Rigidbody body;
	/// <summary>
	/// One RaycastHit shared by CheckWheelForGroundCrash and CalculateAltitude. Each raycast
	/// overwrites it, so its contents are only meaningful right after the call that filled it.
	/// </summary>
	private RaycastHit hit = new RaycastHit();
	public AudioSource audioSource;
	/// <summary>
	/// Base engine pitch. It starts at 0, and UpdateAudioPitch subtracts time before clamping to
	/// 0.5–1.8, so after the first call it stays at 0.5.
	/// </summary>
	private float audioPitch = 0f;
	/// <summary>
	/// Both this and timeLeft are overwritten in Start from timeArray or timeArrayMM. timeLeft then
	/// drops by Time.deltaTime in every LevelTimeCountdown call and can go below zero.
	/// </summary>
	public float timeAllowed = 120.0f;
	public float timeLeft = 120.0f;
	/// <summary>
	/// Start sets this to false. GivePlayerControl sets it to true on the first eligible physics
	/// step, and OnCrash sets it back to false.
	/// </summary>
	public bool isControllable = true;
	public List<WheelCollider> wheels = new List<WheelCollider>();
	private bool _isPlayerInNoFlyZone;
	/// <summary>
	/// Seconds the player may stay in a no-fly zone before crash code 2. NoFlyZoneCountdown
	/// restores it to the full 10 as soon as the zone is left, so time is not banked between
	/// visits.
	/// </summary>
	private float noFlyTimer = 10.0f;
	private bool _overWater;
	/// <summary>
	/// Smoothed engine output that follows engineTarg in SetEnginePercent. It goes negative when
	/// reversing on the ground, and it scales thrust, lift, propeller spin and steering.
	/// </summary>
	private float _enginePercent;
	public float accelerationSpeed = 0.2f;
	public float maxSpeed = 15.0f;
	public float forwardForce = 13.0f;
	private float engineTarg;
	/// <summary>
	/// Compared against the largest WheelHit.force, a contact force rather than a velocity, in
	/// MonitorGroundForce.
	/// </summary>
	private float maxFallingSpeed = 55.0f;
	private float pitchTarg;
	private float pitchPercent;
	private float fallingSpeed;
	public List<GameObject> propellors = new List<GameObject>();
	/// <summary>
	/// altitude is the ray distance below a wheel (zero while grounded), while fixedAltitude is the
	/// raw world Y of the body.
	/// </summary>
	private float _altitude;
	private float _fixedAltitude;
	private bool _onGround;
	/// <summary>
	/// Adds time while onGround is true and resets to zero while airborne.
	/// </summary>
	private float timeOffGround;
	private bool _hasLeftGround;
	public List<GameObject> LeftWheelFlaps = new List<GameObject>();
	public List<GameObject> RightWheelFlaps = new List<GameObject>();
	private float WheelFlapTarget;
	private float WheelFlapCurrent;
	public List<GameObject> LeftFolds = new List<GameObject>();
	public List<GameObject> RightFolds = new List<GameObject>();
	public List<GameObject> MidFolds = new List<GameObject>();
	/// <summary>
	/// FoldTarget is 0 or 90 degrees. FoldCurrent moves toward it in AnimateFolds, at 50 deg/s when
	/// folding in and 150 deg/s when folding out.
	/// </summary>
	private float FoldTarget;
	private float FoldCurrent;
	private bool foldingOut;
	private bool foldingIn;
	/// <summary>
	/// Previous-frame fold flags used for edge detection of gear sounds. lastFoldingOut starts
	/// true, so the first switch to folded-out plays no gear-down sound.
	/// </summary>
	private bool lastFoldingIn = false;
	private bool lastFoldingOut = true;
	private bool isFirstFold = true;
	public List<GameObject> LeftWingFlaps = new List<GameObject>();
	public List<GameObject> RightWingFlaps = new List<GameObject>();
	private float WingFlapTarget = 0;
	private float WingFlapCurrent = 0;
	/// <summary>
	/// Largest wing-flap angle in degrees. It is reached when braking or when the engine output
	/// runs a full unit above the throttle.
	/// </summary>
	public float WingFlapMax = 50;
	public GameObject aileronL;
	public GameObject aileronR;
	public GameObject elevators;
	public GameObject elevators2;
	public GameObject rudder;
	public float aileronSpeed = 2;
	public float rudderSpeed = 3;
	public float elevatorSpeed = 1;
	/// <summary>
	/// Full control-surface deflection in degrees. AnimateAilerons uses it whole, halved and
	/// quartered.
	/// </summary>
	public float AileronTargMax = 50;
	/// <summary>
	/// Targets are reset and recomputed every frame in AnimateAilerons. The actual values ease
	/// toward them and are written to the surface transforms.
	/// </summary>
	public float aileronLtarg;
	public float aileronRtarg;
	public float elevatorTarg;
	public float rudderTarg;
	public float aileronLactual;
	public float aileronRactual;
	public float elevatorActual;
	public float rudderActual;
	
	
	// CAMERA CONTROLLER VARS\\
	public GameObject camTargPos;
	public GameObject camTargPosUP;
	public GameObject trail1;
	public GameObject trail2;
	
	public Transform camTargPosForward;
	public Transform camTargPosReverse;
	public Transform camTargPosFirstPerson;
	/// <summary>
	/// Lets the top-bar text be rebuilt only once 0.1 s has accumulated, rather than every frame.
	/// </summary>
	private float TimeSinceLastTopUpdate = 0;
	
	/// <summary>
	/// Seconds spent under control in the level. The first hint of each level waits until it
	/// reaches 1.
	/// </summary>
	private	float TotalTimeInLevel = 0;	
	public LayerMask GroundLayerMask;	
	
	// HINT VARS
	private bool TriggeredLv1Skim = false;	
	private bool TriggeredLv1SkimP2 = false;
	/// <summary>
	/// Set to true the first time any direction input is seen in doRotations.
	/// </summary>
	private bool hasTurnedAtAll = false;
	
	// Green Alert VARS
	private float PrevAltitude = 0;
	/// <summary>
	/// Set in Awake when the screen is narrower than 830 pixels.
	/// </summary>
	private bool NeedAltNewLine = false;
	
	// GREEN ALERT
	private float TimeSinceLastOnGround = 0;
	
	public int SpeedMeterFakeMaxIndex = 0;
	
	/// <summary>
	/// Becomes true in Start and false on every OnCrash call, even when a crash was already
	/// recorded.
	/// </summary>
	public bool isPlayerLive = false;
	
	public float vehiclePos
	{
		get { return _vehiclePos; }
		private set { _vehiclePos = value; }
	}
	
	public bool crashed
	{
		get { return _crashed; }
		private set { _crashed = value; }
	}
	
	public float forwardSpeed
	{
		get { return _forwardSpeed; }
		set { _forwardSpeed = value; }
	}
	
	public bool isPlayerInNoFlyZone
	{
		get { return _isPlayerInNoFlyZone; }
		set { _isPlayerInNoFlyZone = value; }
	}
	
	public bool overWater
	{
		get { return _overWater; }
		private set { _overWater = value; }
	}
	
	public float enginePercent
	{
		get { return _enginePercent; }
		set { _enginePercent = value; }
	}
	
	public float altitude
	{
		get { return _altitude; }
		private set { _altitude = value; }
	}
	
	public float fixedAltitude
	{
		get { return _fixedAltitude; }
		private set { _fixedAltitude = value; }
	}
	
	public bool onGround
	{
		get { return _onGround; }
		private set { _onGround = value; }
	}
	
	public bool hasLeftGround
	{
		get { return _hasLeftGround; }
		set { _hasLeftGround = value; }
	}
	
	/// <summary>
	/// Index of the current step in the per-level hint sequence run by doHints. curHintTimer holds
	/// the seconds since the step last changed or was reset.
	/// </summary>
	public int curLvHintsShown { get; set; }
	
	public float curHintTimer { get; set; }
	
	public int GetSpeedMeterFakeMaxIndex()
	{
		return SpeedMeterFakeMaxIndex;
	}
	
	
	void Awake()
	{
		if(!Instance)
		{
			Instance = this;
		}
		else
		{
			Debug.LogError("The Motorcycle_Controller script was created mulitple times!");
			Destroy(gameObject);
		}
		
		// Runs for both the kept instance and a duplicate that is being destroyed.
		vehiclePos = 0;
		
		if(Screen.width < 830)
		{
			NeedAltNewLine = true;
		}
	}
	/// <summary>
	/// Time limits in seconds, indexed by CurrentLevel - 1. This table is used for gamemode 0 and
	/// timeArrayMM for all other gamemodes. For example, level 3 in gamemode 0 gives index 2 and a
	/// limit of 180 s. A level beyond an array's length throws.
	/// </summary>
	public static float[] timeArray = new float[]{200.0f,185.0f,180.0f,260.0f,200.0f,180.0f,220.0f,250.0f,200.0f,220.0f,200.0f,200.0f,260.0f,270.0f,300.0f,270.0f,240.0f,330.0f,350.0f,220.0f,150.0f,190.0f,125.0f,155.0f,220.0f,170.0f,160.0f,355.0f,275.0f,250.0f,190.0f,270.0f,260.0f,285.0f,305.0f,245.0f,315.0f,200.0f,100.0f,480.0f};
	public static float[] timeArrayMM = new float[]{100.0f,65.0f,240.0f,265.0f,200.0f,90.0f,370.0f,400.0f,375.0f,230.0f};
	
	// Use this for initialization
	void Start ()
	{
		isPlayerLive = true;
		if(StartPoint.self != null)
		{
			// The unparented path of setPlanePosition, so only this transform moves.
			setPlanePosition(StartPoint.self.transform.position, StartPoint.self.transform.rotation, false);
		}
		// DEACTIVATE TRAILS
		if(trail1 && trail2)
		{
			trail1.gameObject.SetActive(false);
			trail2.gameObject.SetActive(false);
		}
		
		
		// SET CAMERA POSITIONS
		if(InstancedCamPos)
		{
			// CameraFollow.Instance is used without a null check here and below, so a CameraFollow
			// must exist before this Start runs.
			CameraFollow.Instance.SetOnPlayerInstansedPos(InstancedCamPos);
		}
		
		CameraFollow.Instance.CameraPlaneForwardPosition = camTargPosForward; 
		CameraFollow.Instance.CameraPlaneReversePosition = camTargPosReverse;
		CameraFollow.Instance.CameraPlaneFirstPersonPosition = camTargPosFirstPerson;
		
		// if in menu for some reason
		if(!GamemodeManager.Instance.IsPlaying && !GamemodeManager.Instance.IsLoading)
		{
			// Outside play and loading, the whole parent object is destroyed. This needs a parent
			// transform and leaves Instance free for the next vehicle.
			Instance = null;
			Destroy(gameObject.transform.parent.gameObject);
		}
		else
		{
			// Freezes every axis until control is granted. The start block below replaces this at
			// once with a Z-only freeze.
			body.constraints = RigidbodyConstraints.FreezePositionX|
				RigidbodyConstraints.FreezePositionY|
				RigidbodyConstraints.FreezePositionZ|
				RigidbodyConstraints.FreezeRotationX|
				RigidbodyConstraints.FreezeRotationY|
				RigidbodyConstraints.FreezeRotationZ;
		
			crashed = false;
			// With control off and crashed false, FixedUpdate calls GivePlayerControl on its first
			// unblocked step while the gamemode is playing.
			isControllable = false;
			CameraFollow.Instance.SetMenuMode(false);
			CameraFollow.Instance.SetFirstPersonView();
		
			// SET TIME AVAILABLE ON LEVEL
			timeLeft = timeAllowed = GamemodeManager.Instance.CurrentGamemode == 0 ? timeArray[(GamemodeManager.Instance.CurrentLevel - 1)] : timeArrayMM[(GamemodeManager.Instance.CurrentLevel - 1)];
		}
		
		// The coroutine runs up to its first yield immediately, so the constraints become
		// FreezePositionZ in this same frame. FixedUpdate does nothing until one second later.
		StartCoroutine(BlockForwardMoveTime(1));
		// Polls crash-tagged ground once per second for the object's whole lifetime, independent
		// of control or crash state.
		StartCoroutine(CheckWheelForGroundCrash (1));
	}
	
	private bool blockMoveOnStart = false;
	
	/// <summary>
	/// While blockMoveOnStart is true, FixedUpdate returns early and skips audio, control granting
	/// and dampening. After time seconds all constraints are removed.
	/// </summary>
	private IEnumerator BlockForwardMoveTime(float time)
	{
		blockMoveOnStart = true;
		Debug.Log("BlockForwardMoveTime start");
		body.constraints = RigidbodyConstraints.FreezePositionZ;
		
		yield return new WaitForSeconds(time);
		Debug.Log("BlockForwardMoveTime end");
		body.constraints = RigidbodyConstraints.None;
		blockMoveOnStart = false;
	}
	
	/// <summary>
	/// Only the first call while controllable and not yet crashed does any work. It logs analytics,
	/// counts the crash toward the forced control re-ask and disables control. crashedInto only
	/// names the object in the analytics label.
	/// </summary>
	public void OnCrash(GameObject crashedInto = null)
	{
		isPlayerLive = false;
		
		if(!crashed)
		{
			if(isControllable)
			{
				CameraFollow.Instance.CameraLookAt = null;
				
				Vector3 PlanePos = body.gameObject.transform.position;
				bool itsLev1 = false;
				
				// The level 1 area is the box x in [-735, -570], z in [-560, -420]. Positions
				// outside it skip the region logging.
				if(PlanePos.z <= -420 && PlanePos.z >= -560 && PlanePos.x <= -570 && PlanePos.x >= -735)
				{
					itsLev1 = true;
				}
				
				if(itsLev1)
				{
					bool top = false;
					bool left = false;
					bool bottom = false;
					bool right = false;
					string region = "Unknown";
					
					if(PlanePos.z <= -530 && PlanePos.z >= -560 && PlanePos.x <= -600 && PlanePos.x >= -700)
					{
						top = true;
					}
					
					if(PlanePos.z <= -420 && PlanePos.z >= -515 && PlanePos.x <= -600 && PlanePos.x >= -700)
					{
						left = true;
					}
					
					if(PlanePos.z <= -430 && PlanePos.z >= -550 && PlanePos.x <= -570 && PlanePos.x >= -625)
					{
						bottom = true;
					}
					
					if(PlanePos.z <= -430 && PlanePos.z >= -550 && PlanePos.x <= -680 && PlanePos.x >= -735)
					{
						right = true;
					}
					
					
					// Box priority is right, then bottom, then left, then top, with the names used
					// as they stand. For example, x = -650, z = -540 lies only in the top box and
					// reports "Right", while x = -690, z = -540 lies in right and top and reports
					// "Back Right".
					if(right)
					{
						if(left)
						{
							region = "Back Left";
						}
						else if(top)
						{
							region = "Back Right";
						}
						else
						{
							region = "Back";
						}
					}
					else if(bottom)
					{
						if(left)
						{
							region = "Front Left";
						}
						else if(top)
						{
							region = "Front Right";
						}
						else
						{
							region = "Front";
						}
					}
					else if(left)
					{
						region = "Left";
					}
					else if(top)
					{
						region = "Right";
					}
					else
					{
						region = "Runway";
					}
					
					if(GoogleAnalytics.Instance != null)
					{
						GoogleAnalytics.Instance.LogEvent("Crash zones level 1", region, "Hit "+(crashedInto != null ? crashedInto.name.ToString() : "Unknown"), 0);
					}
				}
				
				// capture repeated crashes
				#region Forced Control Change On Repeated Crashes
				Persistent.Instance.TotalCrashesWithoutVictory += 1;
				
				// On the eighth crash without a victory, controls_2 is set to -2 and the counter
				// restarts at zero, so this fires again after eight more crashes.
				if(Persistent.Instance.TotalCrashesWithoutVictory >= 8)
				{					
					GoogleAnalytics.Instance.LogEvent("Crashes force re-ask controls", "Crashed using " + (Persistent.Instance.isAccelerometerControls ? "tilt":"button") + " controls", "CLIENT_ID",0);
					PlayerPrefs.SetInt("controls_2",-2);
					Persistent.Instance.TotalCrashesWithoutVictory = 0;
				}
				#endregion
				
				
				isControllable = false;
				crashed = true;
			}
		}
	}
	
	/// <summary>
	/// Takes the largest contact force among wheels that touch a collider. At or above
	/// maxFallingSpeed (55 by default) it triggers crash code 1 on every physics step that stays
	/// over the limit.
	/// </summary>
	private void MonitorGroundForce()
	{
		fallingSpeed = 0;
		
		foreach(WheelCollider WC in wheels)
		{
			WheelHit wheelHit;
			WC.GetGroundHit(out wheelHit);
			if(wheelHit.force > fallingSpeed && wheelHit.collider)
			{
				fallingSpeed = wheelHit.force;
			}
		}
		
		if(fallingSpeed >= maxFallingSpeed)
		{
			GoogleAnalytics.Instance.LogEvent("Landed too hard", "Crashed trying to land at a falling speed of " + fallingSpeed.ToString(), null, 0);
			if(BodyTrigger.Instance != null)
			{
				BodyTrigger.Instance.doCrash(1, null);
			}
		}
	}
	
	/// <summary>
	/// Called once on the transition from airborne to grounded. The gear is set regardless, and the
	/// touch sound is skipped if a crash is recorded.
	/// </summary>
	private void OnGroundTouchdown()
	{
		ControlManager.Instance.SetGear(true);
		
		if(!crashed)
		{
			SoundHandler.playClip(SoundHandler.self.clip_touch, true, false, 1);
		}
	}
	
	/// <summary>
	/// Casts a ray from each wheel down its half-height plus 0.1, so only near-contact counts. Any
	/// hit tagged CrashGroundOnTouch triggers crash code 0, once per matching wheel per pass.
	/// </summary>
	IEnumerator CheckWheelForGroundCrash(float timeRefresh)
	{
	 while (true) 
	 {
		yield return new WaitForSeconds(timeRefresh);
		Debug.Log ("CheckWheelForGroundCrash...");
	 	
	 	if(wheels.Count > 0)
		{
			foreach(WheelCollider cWheel in wheels)
			{
				if(Physics.Raycast(cWheel.transform.position, Vector3.up * -1, out hit, cWheel.collider.bounds.extents.y + 0.1f, GroundLayerMask))
				{
					if(hit.collider.tag == "CrashGroundOnTouch")
					{
						Debug.Log ("Player : hit.collider.tag == CrashGroundOnTouch");
						
						if(BodyTrigger.Instance)
						{
							BodyTrigger.Instance.doCrash(0, null);
							
						}
					}
				}
			}
		}
		else
		{
			Debug.LogError("Wheels count < 1");
		}
	  }
	}

	/// <summary>
	/// hasLeftGround is only set here. Nothing in this class clears it, though its public setter
	/// can.
	/// </summary>
	private void OnGroundLiftoff()
	{
		hasLeftGround = true;
	}
	
	/// <summary>
	/// Timers advance on every call, but the text is rebuilt only after 0.1 s or when forced. Modes
	/// with one level show the free-play label. Other modes show points as current/highest loop,
	/// then the rounded time left, or the overtime label once time is out.
	/// </summary>
	public void LevelTimeCountdown(bool forceUpdate = false)
	{
		TotalTimeInLevel += Time.deltaTime; // update time in level for tutorial
		
		TimeSinceLastTopUpdate += Time.deltaTime;
		timeLeft -= Time.deltaTime;
		
		if(TimeSinceLastTopUpdate >= 0.1f || forceUpdate)
		{
			TimeSinceLastTopUpdate = 0;
			
			
			string topText = string.Empty;
			
			if(GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].TotalLevels == 1)
			{
				topText = topText + FPLocalization.Instance.GetTS("btnFreePlay") + "!";
			}
			else
			{
				string PointsEarned = FPLocalization.Instance.LocalizedNumbers(Persistent.Instance.CurrentLoopID);
				string TargetPoints = FPLocalization.Instance.LocalizedNumbers(Persistent.Instance.HighestLoopID);
				
				topText = topText + FPLocalization.Instance.GetTS("pointsText") + ": " + PointsEarned + "/" + TargetPoints + " -";
				
				if(timeAllowed > 0 && timeLeft > 0)
				{
					if(timeLeft < 0)
					{
						timeLeft = 0;
					}
					
					string TimeRemaining = FPLocalization.Instance.LocalizedNumbers(Mathf.RoundToInt(timeLeft));
							
					// The "s" suffix is added only for font 0 and languages other than ja, zh, ar
					// and ko.
					topText = topText + " " + FPLocalization.Instance.GetTS("timeText") + ": " + TimeRemaining + ((FPLocalization.Instance.SelectedFontID == 0
							&& FPLocalization.Instance.ISOLanguage != "ja"
							&& FPLocalization.Instance.ISOLanguage != "zh"
							&& FPLocalization.Instance.ISOLanguage != "ar"
							&& FPLocalization.Instance.ISOLanguage != "ko") ? "s" : string.Empty);
				}
				else
				{
					topText = topText + " " + FPLocalization.Instance.GetTS("overtime");
				}
			}
			
			// SET ALTITUDE
			topText += " - ";
			
			// Smoothed altitude times ten, rounded. For example, 3.46 becomes 35.
			int AltInt = Mathf.RoundToInt(PrevAltitude * 10);
			string altText = FPLocalization.Instance.LocalizedNumbers(AltInt);
			
			// Arabic puts the number before the label.
			if(FPLocalization.Instance.ISOLanguage != "ar")
			{
				topText += FPLocalization.Instance.GetTS("altitudeText") + ": " + altText;
			}
			else
			{
				topText +=  altText + " : " + FPLocalization.Instance.GetTS("altitudeText");
			}
			
			if(IngameTopText.Instance != null)
			{
				IngameTopText.Instance.SetText(topText);
			}
		}
	}
	
	/// <summary>
	/// While inside the zone, the timer counts down and calls crash code 2 on every frame once it
	/// reaches zero. For example, entering with 10 s left crashes after 10 s unless the player
	/// leaves first.
	/// </summary>
	private void NoFlyZoneCountdown()
	{
		if(isPlayerInNoFlyZone)
		{
			noFlyTimer -= Time.deltaTime;
			
			if(noFlyTimer <= 0)
			{
				BodyTrigger.Instance.doCrash(2, null);
			}
		}
		else if(noFlyTimer < 10)
		{
			noFlyTimer = 10;
		}
	}

	/// <summary>
	/// Returns true when any one wheel is grounded. An empty wheel list logs an error and reports
	/// airborne.
	/// </summary>
	private bool CheckPlaneGrounded()
	{
		// NOTE -> THIS MUST BE CALLED IN FIXED UPDATE TO WORK!
		if(wheels.Count > 0)
		{
			foreach(WheelCollider WC in wheels)
			{
				if(WC.isGrounded)
				{
					return true;
				}
			}
		}
		else
		{
			Debug.LogError("No wheels have been defined for Motorcycle_Controller!", gameObject);
		}
		
		return false;
	}
	
	/// <summary>
	/// Releases all Rigidbody constraints and starts the engine loop audio.
	/// </summary>
	private void GivePlayerControl()
	{
		isControllable = true;
		body.constraints = RigidbodyConstraints.None;
		audioSource.Play();
	}
	
	/// <summary>
	/// pitchPercent closes a tenth of the gap to its target each physics step. For example, from 0
	/// toward 1 it goes 0.1, 0.19, 0.271. The final pitch is the 0.5 base plus pitchPercent, and a
	/// crash or leaving play winds it back toward the base.
	/// </summary>
	private void UpdateAudioPitch()
	{
		if(crashed || !GamemodeManager.Instance.IsPlaying)
		{
			pitchTarg = 0;
		}
		else
		{
			pitchTarg = enginePercent;
		}
		
		pitchPercent += (pitchTarg - pitchPercent) / 10;
		audioPitch = Mathf.Clamp(audioPitch - (Time.deltaTime * 2), 0.5f, 1.8f);
		audioSource.pitch = audioPitch + pitchPercent; 
	}
	
	
	
	/// <summary>
	/// Frame-rate work runs only while controllable, unfinished and not crashed. It reads onGround,
	/// altitude and speed as last computed by FixedUpdate.
	/// </summary>
	private void Update()
	{
		if(isControllable)
		{
			if(!BodyTrigger.Instance.finished)
			{
				if(!crashed)
				{
					if(!onGround)
					{
						TimeSinceLastOnGround += Time.deltaTime;
					}
					else
					{
						TimeSinceLastOnGround = 0;
					}
					
					// Set stuff
					SetEnginePercent();
					SpinPropellors();
					AnimateFolds();
					AnimateWheelFlaps();
					AnimateAilerons();
					AnimateWingFlaps();
					
					// Get Timers
					if(onGround)
					{
						timeOffGround += Time.deltaTime;
					}
					else
					{
						timeOffGround = 0;
					}
					
					
					LevelTimeCountdown();
					NoFlyZoneCountdown();
					doHints();
					
					// trail1 and trail2 are used here without the null check Start applies, so
					// both must be assigned. They show at forward speeds of 1 or more.
					if(forwardSpeed >= 1)
					{
						trail1.SetActive(true);
						trail2.SetActive(true);
					}
					else
					{
						trail1.SetActive(false);
						trail2.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters. Grounded state is refreshed before touchdown or liftoff detection.
	/// doRotations dampens before adding torque. Speed is computed before SetAntiGravity reads it,
	/// and altitude after onGround is known.
	/// </summary>
	private void FixedUpdate()
	{
		if(blockMoveOnStart)
		{
			return;
		}
		UpdateAudioPitch();
		
		// Control is granted on the first physics step after the start block ends, and not again
		// once the run has crashed or ended.
		if(!isControllable && !crashed && GamemodeManager.Instance.IsPlaying)
		{
			GivePlayerControl();
		}
		
		if(isControllable)
		{
			if(!BodyTrigger.Instance.finished)
			{
				if(!crashed)
				{
				// Captures the previous step's contact state so a touchdown or liftoff fires only
				// once per transition.
				bool wasOnGround = onGround;
				
				onGround = CheckPlaneGrounded();
				
				if(onGround && !wasOnGround)
				{
					OnGroundTouchdown();
				}
				else if(wasOnGround && !onGround)
				{
					OnGroundLiftoff();
				}
				
				MonitorGroundForce();
				
				doRotations(true);
				SetEngineTarg();
				CalculateSpeeds();
				CalculateAltitude();
				SetAntiGravity();
					
				AltitudeAlertCheck();
				}
				else
				{
					dampenPlane();
				}
			}
			else
			{
				dampenPlane();
			}
		}
		else
		{
			dampenPlane();
		}
	}
	
	/// <summary>
	/// A per-level state machine driven by curLvHintsShown, skipped entirely in single-level modes.
	/// Case numbers are CurrentLevel values in any gamemode, so level 1 of every mode shares the
	/// first sequence.
	/// </summary>
	private void doHints()
	{
		if(GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].TotalLevels == 1)
		{
			return; // ignore freeplay hints
		}
		
		curHintTimer += Time.deltaTime;
		
		switch(GamemodeManager.Instance.CurrentLevel)
		{
			#region Level1 && Level 2 (MicroMission 1)
			case 1:
				// at start
				if(curLvHintsShown == 0 && onGround && TotalTimeInLevel >= 1)
				{
					
					if(ControlManager.Instance.ThrottleAmount < 0.6f)
					{
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("throttleUpSpeed"), 0, 0, 0);
					}
					else if(!ControlManager.Instance.IsBrakeActive)
					{
						// if throttle is UP and brakes are NOT engaged, review if they are in position to leave waypoint						
						TutorialManager.Instance.RemoveTutorial(0, 0);
						curLvHintsShown++;
						curHintTimer = 0;
					}
				}
				
				// roll control
				if(curLvHintsShown == 1 && curHintTimer >= 1f && forwardSpeed >= 2.75f)
				{
					if(onGround)
					{
						// Pull back on the flight stick to take off!
						if(!Persistent.Instance.isAccelerometerControls)
						{
							TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("pullFlightStick"), 1, 0, 0);
						}
						else
						{
							TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("pullDeviceBack"), 2, 0, 0);
						}
					}
					else
					{
						if(!Persistent.Instance.isAccelerometerControls)
						{
							TutorialManager.Instance.RemoveTutorial(1, 0);
						}
						else
						{
							TutorialManager.Instance.RemoveTutorial(2, 0);
						}
						
						curLvHintsShown++;
						curHintTimer = 0;
					}
				}
				
				// take off -> alt > 2
				if(curLvHintsShown == 2 && !onGround && altitude > 2)
				{
					curLvHintsShown++;
					curHintTimer = 0;
				}
				
				// hit first waypoint
				if(curLvHintsShown == 3 && curHintTimer <= 3 && !onGround)
				{
					if(GamemodeManager.Instance.CurrentGamemode == 0)
					{
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("hitWaypoints"), 3, 0, 5);
					}
					
					curLvHintsShown++;
				}
				
				// miss waypoint
				if(curLvHintsShown == 4 &&
					onGround &&
					Vector3.Distance(body.transform.position, LevelGoal.Instance.transform.position) <= 60f)
				{
					curHintTimer = 0;
					curLvHintsShown++;
				}
				
				// landed on carrier
				if(curLvHintsShown == 5)
				{
					if(onGround)
					{
							if(TriggeredLv1Skim && !TriggeredLv1SkimP2)
							{
								GoogleAnalytics.Instance.LogEvent("Island Skim Level 1" , "Successful Players", "CLIENT_ID",0);
								TriggeredLv1SkimP2 = true;
							}
							
							if(curHintTimer <= 5)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("brakeTutorialGround"), 4, 0, 0);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial(4, 0);
								curLvHintsShown++;
							}
					}

					// failed landing
					else if(TimeSinceLastOnGround >= 3)
					{
						if(!TriggeredLv1Skim)
						{
							GoogleAnalytics.Instance.LogEvent("Island Skim Level 1" , "All Players", "CLIENT_ID",0);
						}
						
						TriggeredLv1Skim = true;
						
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("missedIsland"), 5, 0, 5);
						curHintTimer = 0;
					}
				}
				
				if(curLvHintsShown == 6 && onGround)
				{
					// The reverse tip stays up while the gear is forward, or for at least 5 s
					// after the step begins.
					if(ControlManager.Instance.IsGearForward || curHintTimer <= 5)
					{
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("useReverse"), 6, 0, 0);
					}
					else
					{
						TutorialManager.Instance.RemoveTutorial(6, 0);
					}
				}
				
			break;
			#endregion			
			#region Level 3 (Gunner)
			case 3:
				if(curLvHintsShown == 0 && TotalTimeInLevel >= 1)
				{
					// The timer is held at zero while the throttle is low, so the tip is removed
					// only 5 s after the throttle first reaches 0.6.
					if(ControlManager.Instance.ThrottleAmount < 0.6f)
					{
						curHintTimer = 0;
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("greenWaypoint"), 7, 0, 8);
					}
						else if(curHintTimer >= 5)
						{
							TutorialManager.Instance.RemoveTutorial(7, 0);
							curLvHintsShown++;
						}
				}
			break;
			#endregion			
			#region Level 4 (GPS 1)
			case 4:
				if(curLvHintsShown == 0 && onGround && TotalTimeInLevel >= 1)
				{
					if(ControlManager.Instance.ThrottleAmount < 0.6f)
					{
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("checkGPS"), 8, 0, 8);
					}
					else
					{
						TutorialManager.Instance.RemoveTutorial(8, 0);
						curLvHintsShown++;
					}
				}
			break;
			#endregion
			#region Level 18 (GPS 2)
			case 17:
				if(curLvHintsShown == 0 && onGround && TotalTimeInLevel >= 1)
				{
					if(ControlManager.Instance.ThrottleAmount < 0.6f)
					{
						TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("rememberGPS"), 9, 0, 8);
					}
					else
					{
						curLvHintsShown++;
					}
				}
			break;
			#endregion
		}
	}
	
	/// <summary>
	/// Eases enginePercent toward engineTarg at rates set by band. For example, with
	/// accelerationSpeed 0.2 and a frame of 0.02 s, t = 0.004, so a step from 0 toward 0.85 moves
	/// only about 0.0034. Negative targets are followed only on the ground.
	/// </summary>
	private void SetEnginePercent()
	{
		// adjust the multiplier for acceleration
		if(engineTarg >= 0.8f)
		{
			// high acceleration for normal throttle up/neutral
			enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 1f * Time.deltaTime);
		}
		else if(engineTarg < 0.8f && engineTarg > 0.5f)
		{
			// slowdown when throttle down from high speed
			if(engineTarg < enginePercent)
			{
				enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 1f * Time.deltaTime);
			}
			// speedup when accel from lower speed
			else
			{
				enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed / 2 * Time.deltaTime);
			}
		}
		else if(engineTarg > 0.1f)
		{
			// high slowdown when throttle down is further
			enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 4f * Time.deltaTime);
		}
		else if(engineTarg >= 0f)
		{
			// fast stop when brake is engaged
			if(ControlManager.Instance.IsBrakeActive)
			{
				enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 10f * Time.deltaTime);
			}
			// regular slowdown
			else
			{
				enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 1f * Time.deltaTime);
			}
		}
		// acceleration on reverse
		else if(onGround)
		{
			enginePercent = Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * 5f * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Skipped only when grounded after the level is finished. Thrust along the nose equals
	/// forwardForce times enginePercent on each step, and goes backward when enginePercent is
	/// negative.
	/// </summary>
	private void SetEngineTarg()
	{
		if(!onGround || !BodyTrigger.Instance.finished)
		{
			ControlManager CM = ControlManager.Instance;
			
			if(onGround)
			{
				// On the ground, braking while moving gives -0.8, braking while stopped gives 0,
				// throttle-down gives 0.85, and otherwise 0. Reverse gear multiplies by -0.2, then
				// everything scales by ThrottleAmount. For example, throttle-down in reverse at
				// 0.5 gives 0.85 × -0.2 × 0.5 = -0.085.
				engineTarg = CM.IsBrakeActive ? (enginePercent > 0f ? -0.8f : 0) : (CM.IsThrottleDown ? 0.85f : 0);
				engineTarg = (CM.IsGearForward == false) ? engineTarg * -0.2f : engineTarg;
				engineTarg *= CM.ThrottleAmount;
			}
			else
			{
				// In the air, the target never drops below 0.5. Without the brake it runs from
				// 0.65 at zero throttle to 1.0 at full throttle.
				engineTarg = CM.IsBrakeActive ? 0.5f : 0.65f + (0.35f * CM.ThrottleAmount);
			}
			
			body.AddForce(body.transform.forward * forwardForce * enginePercent);
		}
	}
	
	private void CalculateSpeeds()
	{
		// Forward speed is the local Z of the world velocity, capped above at maxSpeed. Negative
		// reverse speeds are left uncapped.
		Vector3 localSpeedVect = body.transform.InverseTransformDirection(body.velocity);
		forwardSpeed = localSpeedVect.z;
		
		if (forwardSpeed > maxSpeed) 
		{
			forwardSpeed = maxSpeed;
		}
	}
	
	private void CalculateAltitude()
	{
		fixedAltitude = body.transform.position.y;
		// Smooths toward the previous step's altitude, because the value is recomputed below.
		PrevAltitude = Mathf.Lerp(PrevAltitude, altitude, 5.0f * Time.deltaTime);
		altitude = 0;
		overWater = false;
		
		int foundSomething = 0;
		if(wheels.Count > 0)
		{
			foreach (WheelCollider wheel in wheels) 
			{
				// The ray reaches 300 units below the wheel's half-height. A hit tagged Water or
				// FloorTrigger marks the vehicle as over water, and 0.05 is subtracted. For
				// example, a 4.3 hit becomes 4.25.
				if(Physics.Raycast(wheel.transform.position , Vector3.up * -1 , out hit , wheel.collider.bounds.extents.y + 300 , GroundLayerMask))
				{
					altitude += hit.distance;
					foundSomething++;
					
					if(hit.collider.tag == "Water" || hit.collider.tag == "FloorTrigger")
					{
						overWater = true;
					}
					break; 
				}
			}
			
			// Only the first wheel whose ray hits contributes because of the break above, so
			// foundSomething is 0 or 1. When nothing is hit, the altitude stays zero.
			altitude = Mathf.Clamp(onGround || foundSomething == 0 ? 0 : ((altitude / foundSomething) - 0.05f), 0, int.MaxValue);
		}
	}
	
	private void SetAntiGravity()
	{
		if(!onGround || !BodyTrigger.Instance.finished)
		{
			// Upward acceleration proportional to the speed fraction, gravity, engine output and
			// 7.5, capped at full gravity. For example, with g = 9.81 at half max speed and
			// enginePercent 0.4, the result is 14.7, which is capped to 9.81 and fully cancels
			// gravity.
			float antiGrav = forwardSpeed / maxSpeed * Mathf.Abs(Physics.gravity.y) * enginePercent * 7.5f;
			
			if(antiGrav > Mathf.Abs(Physics.gravity.y))
			{
				antiGrav = Mathf.Abs(Physics.gravity.y);
			}
			
			body.AddForce(Vector3.up * antiGrav, ForceMode.Acceleration);
		}
	}
	
	private void SpinPropellors()
	{
		if(propellors.Count > 0)
		{
			foreach(GameObject go in propellors)
			{
				// Spins each propeller about local Z at enginePercent × 100 degrees per second,
				// backward in reverse.
				go.transform.localEulerAngles += new Vector3(0, 0, enginePercent * 100 * Time.deltaTime);
			}
		}
	}
	
	private void AnimateWheelFlaps()
	{
		if (LeftWheelFlaps.Count > 0)
		{
			foreach (GameObject wheelFlap in LeftWheelFlaps) 
			{
				// Left and right flaps get mirrored Z angles from the same WheelFlapCurrent value.
				wheelFlap.transform.localEulerAngles = new Vector3(0, 0, -WheelFlapCurrent);
			}
		}
		if(RightWheelFlaps.Count > 0)
		{
			foreach (GameObject wheelFlap in RightWheelFlaps) 
			{
				wheelFlap.transform.localEulerAngles = new Vector3(0, 0, WheelFlapCurrent);
			}
		}
	}
	
	private float timeSinceLastFold = 0;
	/// <summary>
	/// Folding in happens when altitude is above 2 or over water, and folding out otherwise. A new
	/// decision is made only once more than 1 s has passed since the last switch, which keeps it
	/// from flickering near the threshold.
	/// </summary>
	private void AnimateFolds()
	{
		timeSinceLastFold += Time.deltaTime;
		if(foldingIn)
		{
			FoldCurrent = FoldCurrent >= FoldTarget ? FoldTarget: FoldCurrent + 50 * Time.deltaTime;
		}
		else if(foldingOut)
		{
			FoldCurrent = FoldCurrent <= FoldTarget ? FoldTarget : FoldCurrent - 150 * Time.deltaTime;
		}
		else
		{
			FoldCurrent = FoldTarget;
		}
		
		FoldTarget = timeSinceLastFold <= 1 ? FoldTarget : altitude > 2.0f ? 90.0f :  overWater ? 90.0f : 0f;
		
		WheelFlapTarget = timeSinceLastFold <= 1 ? WheelFlapTarget : altitude > 2.0f ? 0.0f : overWater ? 0.0f : 90.0f;
		
		foldingIn =  timeSinceLastFold <= 1 ? foldingIn : altitude > 2.0f ? true : overWater ? true : false;
		foldingOut = timeSinceLastFold <= 1 ? foldingOut : altitude > 2.0f ? false : overWater ? false : true;
		
		// Transforms are written only during a transition while FoldCurrent is positive. When
		// folding in, scale is 1 - current/target; for example, 45 of 90 gives 0.5.
		if(FoldCurrent != FoldTarget && FoldCurrent > 0)
		{
			Vector3 newScale;
			if(foldingIn)
			{
				newScale =  new Vector3(FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / FoldTarget),FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / FoldTarget),FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / FoldTarget));
			}
			else
			{
				newScale =  new Vector3(FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / 90f),FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / 90f),FoldCurrent <= 0 ? 0 : 1f - (FoldCurrent / 90f));
			}
			
			if(LeftFolds.Count > 0)
			{
				foreach (GameObject leftFold in LeftFolds) 
				{
					leftFold.transform.localEulerAngles = new Vector3(0, 0, -FoldCurrent);
					leftFold.transform.localScale = newScale;
				}
			}
			if(MidFolds.Count > 0)
			{
				foreach (GameObject midFold in MidFolds) 
				{
					midFold.transform.localEulerAngles = new Vector3(0, 0, FoldCurrent);
					midFold.transform.localScale = newScale;
				}
			}
			if(RightFolds.Count > 0)
			{
				foreach (GameObject rightFold in RightFolds) 
				{
					rightFold.transform.localEulerAngles = new Vector3(0, 0, FoldCurrent);
					rightFold.transform.localScale = newScale;
				}
			}
		}
		
		// Rising edges of the fold flags play the gear sound and restart the 1 s hold.
		if(foldingIn && !lastFoldingIn)
		{
			SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, false, 1);
			timeSinceLastFold = 0;
			isFirstFold = false;
		}
		if(foldingOut && !lastFoldingOut)
		{
			SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, false, 1);
			timeSinceLastFold = 0;
			isFirstFold = false;
		}
		
		lastFoldingIn = foldingIn;
		lastFoldingOut = foldingOut;
		
	}
	
	private void AnimateWingFlaps()
	{
		// The expression reduces to WingFlapMax × clamp(enginePercent − throttle, 0, 1), eased
		// over time. For example, engine 0.9 and throttle 0.4 head toward 25 degrees at a
		// WingFlapMax of 50. The brake jumps the target to the maximum.
		WingFlapTarget = Mathf.Lerp(WingFlapTarget,((WingFlapMax) * Mathf.Clamp(Mathf.Abs(1f - Mathf.Clamp(ControlManager.Instance.ThrottleAmount, 0f, 1f)) - (1f - Mathf.Clamp(enginePercent, 0f, 1f)), 0f, 1f)), Time.deltaTime);
		if(ControlManager.Instance.IsBrakeActive)
		{
			WingFlapTarget = WingFlapMax;
		}
		
		// Moves at most 50 degrees per second toward the target and snaps onto it instead of
		// overshooting.
		WingFlapCurrent = WingFlapCurrent < WingFlapTarget ? WingFlapCurrent + (50 * Time.deltaTime) >= WingFlapTarget ? WingFlapTarget : WingFlapCurrent + (50 * Time.deltaTime) : WingFlapCurrent - (50 * Time.deltaTime) < WingFlapTarget? WingFlapTarget : WingFlapCurrent - (50 * Time.deltaTime);

		// Flap transforms are rewritten only when the angle changed, and the current X rotation is
		// replaced while Y and Z are kept.
		if(LastWingFlapCurrent != WingFlapCurrent)
		{
			if(LeftWingFlaps.Count > 0)
			{
				foreach (GameObject LeftWingFlap in LeftWingFlaps) 
				{
					LeftWingFlap.transform.localEulerAngles = new Vector3(WingFlapCurrent, LeftWingFlap.transform.localEulerAngles.y, LeftWingFlap.transform.localEulerAngles.z);
				}
			}
			if(RightWingFlaps.Count > 0)
			{
				foreach (GameObject RightWingFlap in RightWingFlaps) 
				{
					RightWingFlap.transform.localEulerAngles = new Vector3(WingFlapCurrent, RightWingFlap.transform.localEulerAngles.y, RightWingFlap.transform.localEulerAngles.z);
				}
			}
		}
		
		LastWingFlapCurrent = WingFlapCurrent;
	}
	
	private float LastWingFlapCurrent;
	
	private void AnimateAilerons()
	{
		// Set normalized targets
		aileronLtarg = aileronRtarg = rudderTarg = elevatorTarg = 0;
		// Without up or down, left and right give opposite half deflections on the ailerons and
		// rudder, and right wins if both are held. With up or down, both ailerons tilt the same
		// way, fully on one side and half on the other when turning, plus a quarter elevator. Down
		// wins over up.
		if(!ControlManager.Instance.UpPressed && !ControlManager.Instance.DownPressed)
		{
			if(ControlManager.Instance.LeftPressed)
			{
				aileronLtarg = AileronTargMax / 2;
				aileronRtarg = -(AileronTargMax / 2);
				rudderTarg = (AileronTargMax / 2);
			}
			if(ControlManager.Instance.RightPressed)
			{
				aileronLtarg = -(AileronTargMax / 2);
				aileronRtarg = (AileronTargMax / 2);
				rudderTarg = -(AileronTargMax / 2);
			}
		}
		else
		{
			if(ControlManager.Instance.UpPressed)
			{
				if(ControlManager.Instance.LeftPressed)
				{
					aileronLtarg = AileronTargMax;
					aileronRtarg = AileronTargMax / 2;
				}
				else if(ControlManager.Instance.RightPressed)
				{
					aileronLtarg = AileronTargMax / 2;
					aileronRtarg = AileronTargMax;
				}
				else
				{
					aileronLtarg = AileronTargMax;
					aileronRtarg = AileronTargMax;
				}
				elevatorTarg = AileronTargMax / 4;
			}
			if(ControlManager.Instance.DownPressed)
			{
				if(ControlManager.Instance.LeftPressed)
				{
					aileronLtarg = -AileronTargMax;
					aileronRtarg = -(AileronTargMax / 2);
				}
				else if(ControlManager.Instance.RightPressed)
				{
					aileronLtarg = -(AileronTargMax / 2);
					aileronRtarg = -AileronTargMax;
				}
				else
				{
					aileronLtarg = -AileronTargMax;
					aileronRtarg = -AileronTargMax;
				}
				elevatorTarg = -(AileronTargMax / 4);
			}
		}
		
		// Animate to targets
		aileronLactual += ( (aileronLtarg - aileronLactual) * (aileronSpeed * Time.deltaTime));
		aileronRactual += ( (aileronRtarg - aileronRactual) * (aileronSpeed * Time.deltaTime));
		rudderActual += ( (rudderTarg - rudderActual) * (rudderSpeed * Time.deltaTime));
		elevatorActual += ( (elevatorTarg - elevatorActual) * (elevatorSpeed * Time.deltaTime));
		
		// Apply rotations
		if(aileronL)
		{
			aileronL.transform.localEulerAngles = new Vector3(aileronLactual, 0, 0);
		}
		if(aileronR)
		{
			aileronR.transform.localEulerAngles = new Vector3(aileronRactual, 0, 0);
		}
		if(rudder)
		{
			rudder.transform.localEulerAngles = new Vector3(rudder.transform.localEulerAngles.x, rudderActual, rudder.transform.localEulerAngles.z);
		}
		if(elevators)
		{
			elevators.transform.localEulerAngles = new Vector3(elevatorActual, elevators.transform.localEulerAngles.y, elevators.transform.localEulerAngles.z);
		}
		if(elevators2)
		{
			elevators2.transform.localEulerAngles = new Vector3(elevatorActual, elevators2.transform.localEulerAngles.y, elevators2.transform.localEulerAngles.z);
		}
	}
	
	private bool lowAltitudeActive = false;
	
	/// <summary>
	/// Warns once when at or below 1.5 over water. The warning rearms only above 2 or off water, so
	/// it does not repeat while hovering between 1.5 and 2.
	/// </summary>
	private void AltitudeAlertCheck()
	{
		if(altitude <= 1.5f && overWater) 
		{
			if(!lowAltitudeActive)
			{
				SoundHandler.playClip(SoundHandler.self.clip_stall, true, false, 1);
				TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetAS("levelTitles_mode0", 23), 99, 0, 3);
				lowAltitudeActive = true;
			}
		}
		else if(altitude > 2 || !overWater) 
		{
			lowAltitudeActive = false;
		}
	}
	
	/// <summary>
	/// Multiplies velocities on every call, so the decay depends on the physics step rate. For
	/// example, 0.96 applied 25 times leaves about 36% of the speed. doRotations calls it as well,
	/// so it runs on every FixedUpdate after the start block.
	/// </summary>
	private void dampenPlane()
	{
		if(BodyTrigger.Instance.finished || crashed)
		{
			if(!onGround)
			{
				body.angularVelocity *= 0.84f;
				body.velocity *= 0.96f;	
			}
			else
			{
				body.angularVelocity *= 0.90f;
				body.velocity *= 0.96f;
			}
		}
		else if(onGround)
		{
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.94f;
		}
		else
		{
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.95f;
		}
	}
	 
	private void doRotations(bool goodToGo = true)
	{
		dampenPlane();
		
		// Engine output to the fourth power, capped at 0.45. For example, 0.8 gives 0.41, while
		// 0.82 already hits the cap. Roll uses 0.15 × Power, yaw 0.1 × Power, and pitch 0.15
		// (tilt) or 0.1 (buttons) × Power.
		float Power = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent, 0f, 0.45f);
		float yawPower = ((Persistent.Instance.isAccelerometerControls ? 1f : 1f) * 0.1f) * Power;
		float rollPower = ((Persistent.Instance.isAccelerometerControls ? 1.5f : 1.5f) * 0.1f) * Power;
		float pitchPower  = ((Persistent.Instance.isAccelerometerControls ? 1.5f : 1f) * 0.1f) * Power;
			
		if(!onGround || !BodyTrigger.Instance.finished)
		{
			// track if turned at all
			if(ControlManager.Instance.LeftPressed || ControlManager.Instance.RightPressed
					|| ControlManager.Instance.UpPressed ||  ControlManager.Instance.DownPressed)
			{
				hasTurnedAtAll = true;
			}
			
			if (ControlManager.Instance.LeftPressed) 
			{
				if(!onGround)
				{
					if(validRoll(false))
					{
						body.angularVelocity += Quaternion.identity * (body.transform.forward * rollPower * ControlManager.Instance.HorzAmount);
					}
					body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchPower * 0.1f * ControlManager.Instance.HorzAmount);
					if(validYaw())
					{
						body.angularVelocity += Quaternion.identity * (Vector3.up * -yawPower * ControlManager.Instance.HorzAmount);
					}
				}
				else
				{
					// Ground steering turns about world up, scaled by HorzAmount / 5 and by
					// |enginePercent| × 2 capped at 0.6. The sign flips when enginePercent is
					// negative, so steering inverts in reverse.
					body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * -((ControlManager.Instance.HorzAmount / 5f) * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0f, 0.6f)));
				}
			}
		
			if (ControlManager.Instance.RightPressed) 
			{
				if(!onGround)
				{
					if(validRoll(true))
					{
						body.angularVelocity += Quaternion.identity * (body.transform.forward * -rollPower * ControlManager.Instance.HorzAmount);
					}
					body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchPower * 0.1f * ControlManager.Instance.HorzAmount);
					if(validYaw())
					{
						body.angularVelocity += Quaternion.identity * (Vector3.up * yawPower * ControlManager.Instance.HorzAmount);
					}
				}
				else
				{
					body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * ((ControlManager.Instance.HorzAmount / 5f) * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0f, 0.6f)));
				}
				
			}
			if (ControlManager.Instance.UpPressed)
			{
				// Nose-up torque applies only below 35 degrees of pitch. The nose-down limit below
				// scales with speed; for example, at half max speed it is -17.5.
				if(getPitchDegrees() < 35) 
				{
					body.angularVelocity += Quaternion.identity * (body.transform.right * pitchPower * ControlManager.Instance.VertAmount);
				}
			}
			if (ControlManager.Instance.DownPressed)
			{
				if(getPitchDegrees() > -35f * (forwardSpeed / maxSpeed)) 
				{
					body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchPower * ControlManager.Instance.VertAmount);
				}
			}
			if(!ControlManager.Instance.LeftPressed && !ControlManager.Instance.RightPressed
				&& !ControlManager.Instance.UpPressed &&  !ControlManager.Instance.DownPressed)
			{
				float Roll = getRollDegrees();
				float Pitch = getPitchDegrees();
				
				if(Roll < -2 || Roll > 2)
				{
					// With no input, the vehicle self-levels with torque proportional to angle /
					// 180, and any magnitude under 0.2 is raised to 0.1. For example, a 10 degree
					// roll gives 0.1 and a 90 degree roll gives 0.5. The pitch correction is
					// scaled down a further tenfold.
					float percentOfCircle = Roll / 180; // should lead to 1 (360), 0.5 (180), 0 (0), -0.5 (-180) or -1 (-360)
					percentOfCircle = percentOfCircle > 0 && percentOfCircle < .2 ? .1f : percentOfCircle < 0 && percentOfCircle > -.2 ? -.1f : percentOfCircle;
					
					body.angularVelocity += Quaternion.identity * (body.transform.forward * 1 * -percentOfCircle);
				}
				if(Pitch < -2 || Pitch > 2)
				{
					float percentOfCircle = Pitch / 180; // should lead to 1 (360), 0.5 (180), 0 (0), -0.5 (-180) or -1 (-360)
					
					percentOfCircle = percentOfCircle > 0 && percentOfCircle < .2 ? .1f : percentOfCircle < 0 && percentOfCircle > -.2 ? -.1f : percentOfCircle;
					
							body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * -percentOfCircle);
				}
			}
		}
	}
	
	/// <summary>
	/// When parent is true, the parent transform is moved instead, which carries this object with
	/// it.
	/// </summary>
	public void setPlanePosition(Vector3 position, Quaternion rotation, bool parent = false)
	{
		if(parent)
		{
			transform.parent.position = position;
			transform.parent.rotation = rotation;
		}
		else
		{
			transform.position = position;
			transform.rotation = rotation;
		}
	}
	
	/// <summary>
	/// Wraps an angle into (-180, 180]. For example, 350 gives -10, 370 gives 10, and 360 gives 0.
	/// </summary>
	private float fixDegrees(float iVal)
	{
		float oVal = iVal;
		for (; oVal < 0; oVal += 360) { }
		for (; oVal > 360; oVal -= 360) { }
		
		if(oVal > 180)
		{
			oVal -= 360;
		}
		return oVal;
	}
	
	public bool validPitch()
	{
		return true;
	}
	/// <summary>
	/// False only when the normalised yaw is exactly 180.
	/// </summary>
	public bool validYaw()
	{
		float yaw = fixDegrees(body.transform.localEulerAngles.y);
		return Mathf.Abs(yaw) < 180 ? true : false;
	}
	/// <summary>
	/// Left-roll torque is allowed while roll is under 25 degrees, and right-roll torque while roll
	/// is above -25.
	/// </summary>
	public bool validRoll(bool isPositive)
	{
		float roll = fixDegrees(body.transform.localEulerAngles.z);
		if(isPositive == false)
		{
			return roll < 25 ? true : false;
		}
		else
		{
			return roll > -25 ? true : false;
		}
	}

	/// <summary>
	/// Both getters return the body's local Euler angles wrapped by fixDegrees: Z for roll and X
	/// for pitch.
	/// </summary>
	public float getRollDegrees()
	{
		return fixDegrees(body.transform.localEulerAngles.z);
	}
	
	public float getPitchDegrees()
	{
		return fixDegrees(body.transform.localEulerAngles.x);
	}
	
}
