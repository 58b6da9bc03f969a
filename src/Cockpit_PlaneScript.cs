/*
 * Runs the player aircraft as a single shared instance: it starts frozen, waits for the game mode
 * to report play, then each frame counts down the level timer, no-fly time, engine spool and
 * tutorial hints. Each physics step it debounces the ground contact, checks wheel impact force,
 * applies rotation input and auto-levelling, thrust, anti-gravity lift and altitude and terrain
 * alarms. When the aircraft is not controllable, has finished or has crashed, physics only damps
 * motion. The per-frame work needs isControllable set by GivePlayerControl and a live BodyTrigger
 * instance. Engine percent, ground state and altitude are written by one phase and read by the
 * next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cockpit_PlaneScript : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake to run; any later copy logs an error and destroys its own GameObject.
	/// </summary>
	public static Cockpit_PlaneScript Instance;

	public Rigidbody body;

	/// <summary>
	/// Camera anchors handed to CameraFollow in Start for the forward, reverse and first-person
	/// views.
	/// </summary>
	public Transform camTargPosForward;
	public Transform camTargPosReverse;
	public Transform camTargPosFirstPerson;
	
	/// <summary>
	/// Used for ground checks, impact force, altitude rays, gear friction and nose-wheel steering.
	/// doRotations sets the third entry's steer angle, so a non-empty list needs at least three
	/// wheels.
	/// </summary>
	public List<WheelCollider> wheels = new List<WheelCollider>();

	RaycastHit hit;
	public AudioSource windSource;
	float windPitch;

	public AudioSource engineSource;

	public float accelerationSpeed = 0.05f;

	float enginePitch;
	float engineTarg;

	float pitchTarg;
	float pitchPercent;

    /// <summary>
    /// Seconds left on the level clock. LevelTimerCountdown lowers it toward zero, and Start fills
    /// it from timeArray.
    /// </summary>
    public float timeLeft {get; private set;}
    public float vehiclePos {get; private set;}

	/// <summary>
	/// Grows by the frame time while onGround is true and drops to zero otherwise; it is only
	/// updated during controllable play.
	/// </summary>
	private float timeOffGround = 0;
	private float TimeSinceLastTopUpdate;
	float TotalTimeInLevel;

	public LayerMask GroundLayerMask;

	/// <summary>
	/// Allowed time per level, indexed by CurrentLevel - 1, so level 1 reads entry 0 and the list
	/// needs one entry per level.
	/// </summary>
	public List<float> timeArray = new List<float>();

	public bool isControllable = true;

    public bool crashed { get; private set; }

	/// <summary>
	/// Seconds the plane may stay in a no-fly zone before a type-2 crash. It goes back to 10 when
	/// the plane leaves the zone.
	/// </summary>
	float noFlyTimer = 10.0f;

	bool TriggeredLv1Skim;
	bool TriggeredLv1SkimP2;
	bool hasTurnedAtAll = false;

    public float forwardSpeed { get; private set; }

	/// <summary>
	/// Upper bound for the reported forwardSpeed and the divisor in every speed ratio, such as wind
	/// volume, anti-gravity and pitch limits.
	/// </summary>
	public float _maxSpeed = 30000;

	/// <summary>
	/// Multiplied by enginePercent to get the forward force added each physics step; 700 at full
	/// engine gives a push of 700 along the nose.
	/// </summary>
	public float _forwardForce = 700;

    public bool isPlayerInNoFlyZone { get; set; }

    public bool overWater { get; private set; }

	float PrevAltitude;

	/// <summary>
	/// Shared 5-second cooldown for the low-altitude, high-altitude and terrain alerts, so a new
	/// announcement cannot start within 5 s of the previous one.
	/// </summary>
	float NextAnnounceCD;

	/// <summary>
	/// Wheel ground-hit force that triggers a crash: 350 with the gear down and 175 with the gear
	/// up.
	/// </summary>
	float _maxFallingSpeed = 350;

    public float enginePercent { get; set; }

    /// <summary>
    /// Despite its name, this holds the largest ground-hit force among the wheels in the current
    /// physics step, not a vertical speed.
    /// </summary>
    public float fallingSpeed { get; private set; }

    public float maxFallingSpeed { get { return _maxFallingSpeed; } private set { _maxFallingSpeed = value; } }

    public float maxSpeed { get { return _maxSpeed; } set { _maxSpeed = value; } }

    public float forwardForce { get { return _forwardForce; } set { _forwardForce = value; } }

    public float altitude { get; private set; }

    /// <summary>
    /// World-space Y from the previous physics step, kept so the sink-rate alarm can compare two
    /// steps.
    /// </summary>
    public float prevFixedAltitude { get; private set; }

    public float fixedAltitude { get; private set; }

    /// <summary>
    /// Debounced ground state; it only changes after the raw wheel check has disagreed for 0.5 s of
    /// physics steps.
    /// </summary>
    public bool onGround{ get; private set; }

    public bool EngineStarted { get; private set; }

    /// <summary>
    /// Latches true once altitude reaches 60 while airborne and is never cleared here; later-level
    /// hints use it to spot a player who never took off.
    /// </summary>
    public bool hasLeftGround { get; private set; }

    public bool lowAltitudeActive { get; private set; }

    public bool terrainHitActive { get; private set; }

    public bool isLandingGearDown { get; set; }

    public bool isDoorLocked { get; set; }

    public bool isComsOn { get; set; }

    public bool isSeatbeltOn { get; set; }

	public Camera PlaneCamera;

    /// <summary>
    /// Keeps one instance. The duplicate is destroyed but still falls through and sets vehiclePos.
    /// </summary>
    void Awake()
	{
        if (!Instance)
            Instance = this;
        else
        {
            Debug.LogError("The Cockpit_PlaneScript script was created multiple times!");
            GameObject.Destroy(gameObject);
        }
        vehiclePos = 0;
	}

    /// <summary>
    /// Resets the cockpit toggles each time the component is enabled: gear down, door unlocked,
    /// comms and seatbelt off.
    /// </summary>
    void OnEnable()
    {
        isLandingGearDown = true;
        isDoorLocked = false;
        isComsOn = false;
        isSeatbeltOn = false;
    }

	void Start () 
    {
        // Moves the plane to the level start marker, if there is one, before the camera is aimed
        // at it.
        if (StartPoint.self != null)
            setPlanePosition(StartPoint.self.transform.position, StartPoint.self.transform.rotation);

        CockpitManager.Instance.ShowCockpit(true);

        CameraFollow.Instance.CameraPlaneForwardPosition = camTargPosForward;
        CameraFollow.Instance.CameraPlaneReversePosition = camTargPosReverse;
        CameraFollow.Instance.CameraPlaneFirstPersonPosition = camTargPosFirstPerson;
		CameraFollow.Instance.CurCameraMode = (int)CameraFollow._Mode.Plane;

		// If play is already running and no load is in progress, this plane is treated as extra.
		// It clears the singleton and destroys its whole parent object.
		if (GamemodeManager.Instance.IsPlaying && !GamemodeManager.Instance.IsLoading)
        {
            Instance = null;
            
            GameObject.Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            // A plane that stays is frozen and not controllable until Update sees the game playing
            // and calls GivePlayerControl.
            body.constraints = RigidbodyConstraints.FreezeAll;
            crashed = false;
            isControllable = false;

            CameraFollow.Instance.SetMenuMode(false);
            CameraFollow.Instance.SetFirstPersonView();

            // Level 2 reads timeArray[1]; the same value seeds both the countdown and timeAllowed.
            timeLeft = timeAllowed = timeArray[GamemodeManager.Instance.CurrentLevel - 1];
        }
    }

    /// <summary>
    /// Only the first crash during controllable play counts. Later calls, or calls before control
    /// is given, do nothing.
    /// </summary>
    public void OnCrash(GameObject crashedInto = null)
    {
        if (!crashed && isControllable)
        {
            CameraFollow.Instance.CameraLookAt = null;

            isControllable = false;
            crashed = true;
        }
    }

    public void ChangeDoorState(bool state, bool manual)
    {
        isDoorLocked = state;
        // The control lock takes the opposite value, so locking the door unlocks the lever and
        // unlocking the door locks it.
        Lever_3DNGUI.Instance.SetControlLock(!state);
    }

    public void ChangeComsState(bool state)
    {
        isComsOn = state;
    }

    public void ChangeSeatbeltState(bool state, bool manual)
    {
        isSeatbeltOn = state;
    }

    public void ChangeDrivingGearState(bool state)
    {
        ControlManager.Instance.SetGear(state);
    }

    /// <summary>
    /// Plays the gear sound, animates suspension travel, and switches wheel grip. A raised gear
    /// gives zero-stiffness friction, so the wheels no longer grip the ground.
    /// </summary>
    public void ChangeLandingGearState(bool state)
    {
        isLandingGearDown = state;

        if (state)
            SoundHandler.playClip(SoundHandler.self.clip_gear_down);
        else
            SoundHandler.playClip(SoundHandler.self.clip_gear_up);

        if (wheels.Count > 0)
        {
            StartCoroutine(LandingGearFolding(state));

            foreach (WheelCollider curWheel in wheels)
            {
                WheelFrictionCurve sideways = curWheel.sidewaysFriction;
                sideways.stiffness = state ? 1 : 0;
                curWheel.sidewaysFriction = sideways;
                // Forward friction is given the sideways curve, so both directions share the same
                // curve and stiffness.
                curWheel.forwardFriction = sideways;
            }
        }
    }

    /// <summary>
    /// Blends suspension distance over about one second of frames: lowering goes from 0 to 0.025
    /// and raising from 0.025 to 0. Timer is clamped to 1, so the last frame lands on the end value
    /// exactly.
    /// </summary>
    IEnumerator LandingGearFolding(bool state)
    {
        float TargDistMax = 0.025f;
        float TargDistMin = 0.0f;

        float Timer = 0;
        while (Timer < 1)
        {
            Timer = (Timer + Time.deltaTime >= 1) ? 1 : Timer + Time.deltaTime;

            foreach (WheelCollider Wheel in wheels)
            {
                Wheel.suspensionDistance = Mathf.Lerp(state ? TargDistMin : TargDistMax, state ? TargDistMax : TargDistMin, Timer);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Takes the largest ground-hit force among the wheels that touch a collider and crashes the
    /// plane once it reaches the limit. With the default limit of 350 and the gear up, a force of
    /// 180 is enough to crash.
    /// </summary>
    void MonitorWheelForce()
    {
        fallingSpeed = 0;
        foreach (WheelCollider curWheel in wheels)
        {
            WheelHit wheelHit;
            curWheel.GetGroundHit(out wheelHit);
            // The collider check skips wheels that report no contact, so their leftover hit data
            // is ignored.
            if (wheelHit.force > fallingSpeed && wheelHit.collider)
            {
                fallingSpeed = wheelHit.force;
            }
        }

        if (fallingSpeed >= maxFallingSpeed * (isLandingGearDown ? 1f : 0.5f) && BodyTrigger.Instance != null)
            BodyTrigger.Instance.doCrash(1);
    }

    /// <summary>
    /// The time allowed for the level, fixed in Start. A value of zero or less makes the timer show
    /// overtime in timed modes.
    /// </summary>
    public float timeAllowed
    {
        get;
        private set;
    }

    /// <summary>
    /// Called once per debounced touchdown. It forces the drive gear forward and plays either a
    /// normal touch or, with the gear up, a metal hit plus a scrape keyed to the speed ratio.
    /// </summary>
    void OnGroundTouchdown()
    {
        ControlManager.Instance.SetGear(true);

        // Touchdown and liftoff share this 0.5 s cooldown, which Update lowers, so a quick bounce
        // does not replay the ground sounds.
        if (GroundSFXCooldown <= 0)
        {
            GroundSFXCooldown = 0.5f;

            if (isLandingGearDown)
            {
                SoundHandler.playClip(SoundHandler.self.clip_touch);
            }
            else
            {
                SoundHandler.playClip(SoundHandler.self.clip_touchmetal);
                SoundHandler.playClip(SoundHandler.self.clip_scrapeground, true, true, forwardSpeed / maxSpeed);
            }
        }
    }

    /// <summary>
    /// Stops the scrape sound on liftoff, under the same cooldown as touchdown.
    /// </summary>
    void OnGroundLiftoff()
    {
        if (GroundSFXCooldown <= 0)
        {
            GroundSFXCooldown = 0.5f;
            SoundHandler.playClip(SoundHandler.self.clip_scrapeground, false);       
        }
    }

    /// <summary>
    /// Advances total level time and lowers timeLeft each frame. The label is only rebuilt every
    /// 0.1 s, or when forceUpdate is set.
    /// </summary>
    public void LevelTimerCountdown(bool forceUpdate = false)
    {
        float delta = Time.deltaTime;
        TotalTimeInLevel += delta;
        TimeSinceLastTopUpdate += delta;
        // Once timeLeft reaches zero it stays there. A final step can dip just below zero, for
        // example 0.01 - 0.02 = -0.01, and the next frame clamps it to 0.
        timeLeft = timeLeft <= 0 ? 0 : timeLeft - delta;

        if (TimeSinceLastTopUpdate >= 0.1f || forceUpdate)
        {
            TimeSinceLastTopUpdate = 0;
            string timerText = string.Empty;

            // Only the classic, adventure and multiplayer modes use a countdown label; every other
            // mode gets the endless text.
            if (GamemodeManager.Instance.CurrentGamemode == (int)Gamemode._Modes.CLASSIC || GamemodeManager.Instance.CurrentGamemode == (int)Gamemode._Modes.ADVENTURE || GamemodeManager.Instance.CurrentGamemode == (int)Gamemode._Modes.MULTI)
            {
				if (timeAllowed > 0 && timeLeft > 0)
				{
					timerText += " Time: " + Mathf.RoundToInt(timeLeft).ToString() + "s";
				}
				else
				{
					timerText += " Overtime!";
				}
			}
			else
			{
				timerText += " Endless mode!";
			}

        }
    }

    /// <summary>
    /// Counts down only while the flag is set. Ten continuous seconds in a zone crash the plane,
    /// and leaving resets the full 10 s.
    /// </summary>
    void NoFlyZoneCountdown()
    {
        if (isPlayerInNoFlyZone)
        {
            noFlyTimer -= Time.deltaTime;
            if (noFlyTimer <= 0)
				BodyTrigger.Instance.doCrash(2);
		}
		else if (noFlyTimer < 10)
		{
			noFlyTimer = 10;
        }
    }

    /// <summary>
    /// Reports the raw contact: true as soon as any wheel is grounded. An empty wheel list logs an
    /// error and counts as airborne.
    /// </summary>
    bool CheckPlaneGrounded()
    {
        if (wheels.Count > 0)
        {
            foreach (WheelCollider curWheel in wheels)
            {
                if (curWheel.isGrounded)
                {
                    return true;
                }
            }
        }
        else
        {
            Debug.LogError("No wheels have been defined for Cockpit_PlaneScript!", gameObject);
        }

        return false;
    }

    /// <summary>
    /// Unfreezes the rigidbody and starts the wind loop. The engine loop only starts if the engine
    /// was switched on before control was given.
    /// </summary>
    void GivePlayerControl()
    {
        isControllable = true;
        body.constraints = RigidbodyConstraints.None;

        if (EngineStarted)
        {
            engineSource.Play();        
        }

        windSource.Play();
    }

    public bool EngineLockedOff {get; set;}


    /// <summary>
    /// Toggles only when the requested state differs from the current one, so calling it repeatedly
    /// with the same value does nothing.
    /// </summary>
    public void SetEngine(bool State)
    {
        if (EngineStarted && !State || !EngineStarted && State)
        {
            ToggleEngine();
        }
    }

	/// <summary>
	/// Switching is allowed with fuel, or with no fuel while the engine runs and is not locked off,
	/// so a running engine can still be shut down on an empty tank. Any other case only shows the
	/// out-of-fuel message for 5 s.
	/// </summary>
	public void ToggleEngine(bool ForceStop = false)
	{
		if (CockpitManager.Instance.FuelLevel > 0 || (EngineStarted && !EngineLockedOff))
		{
			// A forced stop always turns the engine off and locks it; the sound follows the engine.
			EngineStarted = ForceStop ? false : !EngineStarted;
			EngineLockedOff = ForceStop;

			// The audio source is only touched when its playing state differs from EngineStarted,
			// so it is not restarted every toggle.
			if (EngineStarted != engineSource.isPlaying)
			{
				if (!engineSource.isPlaying)
				{
					engineSource.Play();
				}
				else
				{
					engineSource.Stop();
				}
			}
		}
		else
		{
			TutorialManager.Instance.DisplaySuperBottomMessage(FPLocalization.Instance.GetTS("outOfFuelAttempt"), (int)TutorialManager._TutSide.FullMid, (int)TutorialManager._TutIdx.PlaneSpecific, 5);
		}
    }

    /// <summary>
    /// Sets wind volume from forward speed: 50 gives 50 × 11 / 925 ≈ 0.59. The volume never drops
    /// below 0.2 in play, reaches 1.0 at about 84, and is muted when crashed or not playing.
    /// </summary>
    void UpdateAudioPitch()
    {
        if (crashed || !GamemodeManager.Instance.IsPlaying || GamemodeManager.Instance.IsLoading)
        {
            windSource.volume = 0f;
        }
        else
        {
            windSource.volume = Mathf.Clamp(forwardSpeed * 11.0f / 925.0f, 0.2f, 1.0f);
        }
    }

    /// <summary>
    /// Frame loop. It runs the ground-sound cooldown and wind volume every frame, and gives control
    /// once play starts. The timers, engine spool and hints only run while controllable, unfinished
    /// and not crashed.
    /// </summary>
    void Update()
    {
        if (GroundSFXCooldown > 0)
            GroundSFXCooldown -= Time.deltaTime;

        UpdateAudioPitch();

        // Needs all of these to hold: not controllable, not crashed, playing, not loading. Once
        // control is given the check fails, so this runs only once.
        if (!isControllable && !crashed && GamemodeManager.Instance.IsPlaying && !GamemodeManager.Instance.IsLoading)
            GivePlayerControl();

        if (isControllable && !BodyTrigger.Instance.finished && !crashed)
        {
            LevelTimerCountdown();
            NoFlyZoneCountdown();

            SetEnginePercent();
            doHints();

            timeOffGround = onGround ? timeOffGround + Time.deltaTime : 0;
        }
    }

    /// <summary>
    /// Index of the current step in the level's hint sequence. Each step either waits on a timer or
    /// repeats its hint until its condition holds, then increments the index and resets
    /// curHintTimer.
    /// </summary>
    public int curLvHintsShown {get; set;}

    /// <summary>
    /// Seconds since the last hint step advanced; doHints adds the frame time to it each call.
    /// </summary>
    public float curHintTimer {get; set;}


    public bool hasShownLv3SpecialHint { get; set; }

    /// <summary>
    /// Drives the scripted tutorial hints for each level from curLvHintsShown and curHintTimer.
    /// Modes with only one level show no hints.
    /// </summary>
    void doHints()
    {
        if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].TotalLevels == 1)
            return;

        curHintTimer += Time.deltaTime;

        switch (GamemodeManager.Instance.CurrentLevel)
        {
            case 1:
				// In level 1, a slow, low-throttle plane that is airborne and at least 30
				// horizontal units from the destination gets the speed warning. The step sequence
				// is paused for that frame.
				if (TotalTimeInLevel >= 1 && ControlManager.Instance.ThrottleAmount <= 0.05f && forwardSpeed / maxSpeed <= 0.25f && DistanceFromDest.Instance.PlaneDistanceNoY >= 30 && !onGround)
				{
					TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("speedTooSlow"), (int)TutorialManager._TutSide.LowOnly, (int)TutorialManager._TutIdx.Hints);
				}
				else
				{
					switch (curLvHintsShown)
					{
						case 0:
							if (curHintTimer >= 1f)
							{
								if (!EngineStarted)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapIgnition"), (int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 1:
							if (curHintTimer >= 0.3f)
							{
								if (!isDoorLocked)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapDoorLock"), (int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 2:
							if (curHintTimer >= 0.3f)
							{
								if (ControlManager.Instance.ThrottleAmount <= 0.6f)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("slideThrottleUp"), (int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 3:
							if (curHintTimer >= 0.3f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("showAccelerometer"), (int)TutorialManager._TutSide.Accelerometer, (int)TutorialManager._TutIdx.Hints, 2f);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
							break;
						case 4:
							// This step and other timed ones wait 0.3 s plus the previous hint's 2
							// s display time, so hints do not overlap.
							if (curHintTimer >= 0.3f + 2f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("showAltimeter"), (int)TutorialManager._TutSide.Altimeter, (int)TutorialManager._TutIdx.Hints, 2f);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
							break;
						case 5:
							// Keeps asking for the pull-up input while on the ground. Liftoff
							// removes the hint that matches the control scheme and moves on.
							if (curHintTimer >= 0.3f + 2f)
							{
								if (onGround)
								{
									if (!Persistent.Instance.isAccelerometerControls)
									{
										TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("pullJoystickDown"), (int)TutorialManager._TutSide.Joystick, (int)TutorialManager._TutIdx.Hints);
									}
									else
									{
										TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tiltDeviceBack"), (int)TutorialManager._TutSide.Tilt, (int)TutorialManager._TutIdx.Hints);
									}
								}
								else
								{
									if (!Persistent.Instance.isAccelerometerControls)
									{
										TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Joystick, (int)TutorialManager._TutIdx.Hints);
									}
									else
									{
										TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Tilt, (int)TutorialManager._TutIdx.Hints);
									}
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 6:
							if (curHintTimer >= 1f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("keepSafeGroundDist"), (int)TutorialManager._TutSide.GroundDistance, (int)TutorialManager._TutIdx.Hints, 2f);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
							break;
						case 7:
							if (curHintTimer >= 0.3f + 2f)
							{
								if (isLandingGearDown)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("raiseLandingGear"), (int)TutorialManager._TutSide.GearUp, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.GearUp, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 8:
							if (curHintTimer >= 0.3f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("airportUpAhead"), (int)TutorialManager._TutSide.Airport, (int)TutorialManager._TutIdx.Hints, 5f);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
							break;
						case 9:
							// The approach hint begins within 250 horizontal units of the
							// destination and repeats until the throttle drops below 0.2.
							if (DistanceFromDest.Instance.PlaneDistanceNoY <= 250f)
							{
								if (ControlManager.Instance.ThrottleAmount >= 0.2f)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("approachingLandingZone"), (int)TutorialManager._TutSide.Approach, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Approach, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 10:
							if (curHintTimer >= 0.3f)
							{
								if (!isLandingGearDown)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("lowerLandingGear"), (int)TutorialManager._TutSide.GearDown, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.GearDown, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						case 11:
							if (curHintTimer >= 0.3f)
							{
								if (altitude >= 100f)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("altitudeHighForLanding"), (int)TutorialManager._TutSide.LandingAltitude, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.LandingAltitude, (int)TutorialManager._TutIdx.Hints);
									curLvHintsShown++;
									curHintTimer = 0f;
								}
							}
							break;
						// Final level-1 step: it never increments, so it keeps showing or removing
						// the ending-zone hint based on ground contact.
						case 12:
							if (curHintTimer >= 0.3f)
							{
								if (onGround)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("stoppedEndingZone"), (int)TutorialManager._TutSide.EndingZone, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.EndingZone, (int)TutorialManager._TutIdx.Hints);
								}
							}
							break;
						default:
							break;
					}
				}
				break;
            case 2:
				switch (curLvHintsShown)
				{
					case 0:
						if (curHintTimer >= 1f)
						{
							if (!EngineStarted)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapIgnition"), (int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 1:
						if (curHintTimer >= 0.3f)
						{
							if (!isDoorLocked)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapDoorLock"), (int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 2:
						if (curHintTimer >= 0.3f)
						{
							TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("checkLanding"), (int)TutorialManager._TutSide.LowOnly, (int)TutorialManager._TutIdx.Hints, 8f);
							curLvHintsShown++;
							curHintTimer = 0f;
						}
						break;
					case 3:
						if (curHintTimer >= 0.3f + 8f)
						{
							TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("continueNormal"), (int)TutorialManager._TutSide.LowFollowUp, (int)TutorialManager._TutIdx.Hints, 6f);
							curLvHintsShown++;
							curHintTimer = 0f;
						}
						break;
					// In level 2, being airborne at this point skips the takeoff help and jumps
					// straight to the approach step. Staying on the ground for 20 s shows the
					// no-takeoff hint, then the throttle and pull-up steps.
					case 4:
						if (!onGround)
						{
							curLvHintsShown = 7;
							curHintTimer = 0f;
						}
						else if (curHintTimer >= 20)
						{
							TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("notTakingOff"), (int)TutorialManager._TutSide.NoTakeoff, (int)TutorialManager._TutIdx.Hints, 3);
							curLvHintsShown++;
							curHintTimer = 0;
						}

						break;
					case 5:
						if (curHintTimer >= 0.3f + 3)
						{
							if (ControlManager.Instance.ThrottleAmount <= 0.6f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("slideThrottleUp"), (int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 6:
						if (curHintTimer >= 0.3f + 1f)
						{
							if (onGround)
							{
								if (!Persistent.Instance.isAccelerometerControls)
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("pullJoystickDown"), (int)TutorialManager._TutSide.Joystick, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tiltDeviceBack"), (int)TutorialManager._TutSide.Tilt, (int)TutorialManager._TutIdx.Hints);
								}
							}
							else
							{
								if (!Persistent.Instance.isAccelerometerControls)
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Joystick, (int)TutorialManager._TutIdx.Hints);
								}
								else
								{
									TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Tilt, (int)TutorialManager._TutIdx.Hints);
								}
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 7:
						if (DistanceFromDest.Instance.PlaneDistanceNoY <= 250f)
						{
							if (ControlManager.Instance.ThrottleAmount >= 0.2f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("approachingLandingZone"), (int)TutorialManager._TutSide.Approach, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Approach, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 8:
						if (curHintTimer >= 0.3f)
						{
							if (!isLandingGearDown)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("lowerLandingGear"), (int)TutorialManager._TutSide.GearDown, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.GearDown, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 9:
						if (curHintTimer >= 0.3f)
						{
							if (altitude >= 100f)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("altitudeHighForLanding"), (int)TutorialManager._TutSide.LandingAltitude, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.LandingAltitude, (int)TutorialManager._TutIdx.Hints);
								curLvHintsShown++;
								curHintTimer = 0f;
							}
						}
						break;
					case 10:
						if (curHintTimer >= 0.3f)
						{
							if (onGround)
							{
								TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("stoppedEndingZone"), (int)TutorialManager._TutSide.EndingZone, (int)TutorialManager._TutIdx.Hints);
							}
							else
							{
								TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.EndingZone, (int)TutorialManager._TutIdx.Hints);
							}
						}
						break;
					default:
						break;
				}
				break;
            default:

				//Warning to let player know they're the only one left
				if (GamemodeManager.Instance.CurrentLevel == 3 && !hasShownLv3SpecialHint && curHintTimer >= 1f)
				{
					TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("pilotFlyingSolo"), (int)TutorialManager._TutSide.MidUp, (int)TutorialManager._TutIdx.Hints, 5);
					hasShownLv3SpecialHint = true;
				}

				// From level 3 on, help starts after 15 s in the level and only while the plane
				// has never left the ground and the throttle is at zero. Any other case clears all
				// tutorials.
				if (TotalTimeInLevel >= 15)
				{
					if (!hasLeftGround && ControlManager.Instance.ThrottleAmount <= 0f && GamemodeManager.Instance.CurrentLevel >= 3)
					{
						switch (curLvHintsShown)
						{
							case 0:
								if (curHintTimer >= 1)
								{
									// The no-takeoff hint opens the sequence unless the engine is
									// running, the door is locked and the throttle is above 0.6.
									if (!EngineStarted || (EngineStarted && (!isDoorLocked || (isDoorLocked && ControlManager.Instance.ThrottleAmount <= 0.6f))))
									{
										if (!hasLeftGround)
										{
											TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("notTakingOff"), (int)TutorialManager._TutSide.NoTakeoff, (int)TutorialManager._TutIdx.Hints, 3);
											curLvHintsShown++;
											curHintTimer = 0;
										}
									}
								}
								break;
							case 1:
								// Waits 3.5 s so the 3 s no-takeoff hint finishes before the
								// ignition hint.
								if (curHintTimer >= 3.5f)
								{
									if (!EngineStarted)
									{
										TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapIgnition"), (int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
									}
									else
									{
										TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Left, (int)TutorialManager._TutIdx.Hints);
										curLvHintsShown++;
										curHintTimer = 0f;
									}
								}
								break;
							case 2:
								if (curHintTimer >= 0.3f)
								{
									if (!isDoorLocked)
									{
										TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapDoorLock"), (int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
									}
									else
									{
										TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Center, (int)TutorialManager._TutIdx.Hints);
										curLvHintsShown++;
										curHintTimer = 0f;
									}
								}
								break;
							case 3:
								if (curHintTimer >= 0.3f)
								{
									if (ControlManager.Instance.ThrottleAmount <= 0.6f)
									{
										TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("slideThrottleUp"), (int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
									}
									else
									{
										TutorialManager.Instance.RemoveTutorial((int)TutorialManager._TutSide.Right, (int)TutorialManager._TutIdx.Hints);
										curLvHintsShown++;
										curHintTimer = 0f;
									}
								}
								break;
							default:
								break;
						}
					}
					else
					{
						TutorialManager.Instance.ClearTutorials(-1);
					}
				}
                break;
        }
    }

	/// <summary>
	/// Both cooldowns are in seconds. GroundStateCooldown counts physics steps that disagree with
	/// onGround; at a 0.02 s step that is 25 steps.
	/// </summary>
	float GroundSFXCooldown = 0.5f;
	float GroundStateCooldown = 0.5f;
    /// <summary>
    /// Physics loop, in a set order: debounce ground state, fire touchdown and liftoff, check
    /// impact, rotate and damp, set thrust, measure speed and altitude, add lift, then raise
    /// alarms. Outside controllable play it only damps the body.
    /// </summary>
    void FixedUpdate()
    {
        if (isControllable && !BodyTrigger.Instance.finished && !crashed)
        {
            bool wasOnGround = onGround;
            // The raw wheel state must differ from onGround continuously. Any step where they
            // agree resets the 0.5 s countdown, so brief bounces are ignored.
            if (CheckPlaneGrounded() != onGround)
            {
                GroundStateCooldown -= Time.fixedDeltaTime;
                if (GroundStateCooldown <= 0)
                {
                    onGround = CheckPlaneGrounded();
                    GroundStateCooldown = 0.5f;
                }
            }
            else
            {
                GroundStateCooldown = 0.5f;
            }

            // wasOnGround holds the value from before the debounce, so touchdown and liftoff
            // fire once on the step the state actually changes.
            if (onGround && !wasOnGround)
            {
                OnGroundTouchdown();
            }
            else if (wasOnGround && !onGround)
            {
                OnGroundLiftoff();
            }

            MonitorWheelForce();

            // Scrape sound is scaled by twice the engine percent, capped at 1, so it is loudest
            // from half power up.
            SoundHandler.updateClip(SoundHandler.self.clip_scrapeground, Mathf.Clamp(enginePercent * 2, 0, 1), 1f);
            doRotations();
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

    

	/// <summary>
	/// Rate multipliers for engine spool, in pairs of grounded and airborne values for each
	/// throttle band. Speed-up values apply while the target is above the current percent,
	/// slow-down values while it is below, and reverse gear has its own pair.
	/// </summary>
	float AccelSpeedUpMaxGrounded = 1f;
	float AccelSpeedUpMax = 0.5f;

	float AccelSlowDownMaxGrounded = 2.5f;
	float AccelSlowDownMax = 0.5f;

	float AccelSpeedUpMidHighGrounded = 0.8f;
	float AccelSpeedUpMidHigh = 0.5f;

	float AccelSlowDownMidHighGrounded = 3f;
	float AccelSlowDownMidHigh = 0.8f;

	float AccelSpeedUpMidLowGrounded = 0.6f;
	float AccelSpeedUpMidLow = 0.5f;

	float AccelSlowDownMidLowGrounded = 3.8f;
	float AccelSlowDownMidLow = 1.2f;

	float AccelSpeedUpMinGrounded = 0.4f;
	float AccelSpeedUpMin = 0.5f;

	float AccelSlowDownMinGrounded = 4.5f;
	float AccelSlowDownMin = 1.5f;

	float AccelSpeedUpReverseGrounded = 4f;
	float AccelSlowDownReverseGrounded = 50f;

    /// <summary>
    /// Moves enginePercent toward engineTarg by a Lerp factor of accelerationSpeed × rate × frame
    /// time; for example 0.05 × 1 × 0.0167 ≈ 0.00083 per frame. Lerp clamps that factor to 0..1, so
    /// a negative factor leaves the value unchanged.
    /// </summary>
    float CalcEnginePercent(float ThrottleAccel, bool IsSlower = false)
    {
        if (IsSlower)
            return Mathf.Lerp(enginePercent, engineTarg, (accelerationSpeed * (ThrottleAccel * (enginePercent - (enginePercent * engineTarg)))) * Time.deltaTime / 8);
        else
            return Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * ThrottleAccel * Time.deltaTime);
            
    }

    /// <summary>
    /// Chooses the spool rate from gear direction, throttle band and ground contact. Every
    /// slow-down branch uses the slower form of the Lerp while airborne, so the engine winds down
    /// more gently in flight.
    /// </summary>
    void SetEnginePercent()
    {
        // In reverse gear, engineTarg is zero or negative, so a target at or below the current
        // value uses rate 4. A rise back toward zero uses rate 50, and the slower form applies
        // while airborne.
        if (!ControlManager.Instance.IsGearForward)
        {
            if (engineTarg <= enginePercent)
            {
                enginePercent = CalcEnginePercent(AccelSpeedUpReverseGrounded);
            }
            else
            {
                enginePercent = CalcEnginePercent(AccelSlowDownReverseGrounded, !onGround);
            }

        }
        else if (engineTarg >= 0.8f)
        {
            if (engineTarg >= enginePercent)
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMaxGrounded : AccelSpeedUpMax);
            }
            else
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMaxGrounded : AccelSlowDownMax, !onGround);
            }
        }
        else if (engineTarg >= 0.5f)
        {
            if (engineTarg >= enginePercent)
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidHighGrounded : AccelSpeedUpMidHigh);
            }
            else
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidHighGrounded : AccelSlowDownMidHigh, !onGround);
            }
        }
        else if (engineTarg >= 0.1f)
        {
            if (engineTarg >= enginePercent)
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidLowGrounded : AccelSpeedUpMidLow);
            }
            else
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidLowGrounded : AccelSlowDownMidLow, !onGround);
            }
        }
        else if (engineTarg < 0.1f)
        {
            if (engineTarg >= enginePercent)
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMinGrounded : AccelSpeedUpMin);
            }
            else
            {
                enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMinGrounded : AccelSlowDownMinGrounded, !onGround);
            }
        }
        else
        {
            //Should never occur...
            enginePercent = CalcEnginePercent(1f);
        }
    }

    /// <summary>
    /// Sets the engine target from the lever and adds thrust and drag. FixedUpdate only calls it
    /// while finished is false, so the outer check always passes there.
    /// </summary>
    void SetEngineTarg()
    {
        if (!onGround || !BodyTrigger.Instance.finished)
        {
            // Forward gear uses the lever's Y clamped to 0..1. Reverse uses a tenth of it,
            // negated, so a full lever gives -0.1.
            if (EngineStarted)
                engineTarg = ControlManager.Instance.IsGearForward ? Mathf.Clamp(Lever_3DNGUI.Instance.PercentMovement.y, 0.0f, 1.0f) : -(Lever_3DNGUI.Instance.PercentMovement.y * 0.1f);
            else
            {
                if (onGround)
                    engineTarg = 0;
                else
                    engineTarg = 0;
            }

            // Above 100 altitude in the air, pitch adds to the target: 35 degrees adds 35 / 35 /
            // 20 = 0.05. The result is then held to -0.1..1.5.
            if (altitude >= 100 && !onGround)
            {
                engineTarg += (getPitchDegrees() / 35.0f) / 20.0f;
                engineTarg = Mathf.Clamp(engineTarg, -0.1f, 1.5f);
            }

            body.AddForce(body.transform.forward * forwardForce * enginePercent);

            // With the belly on the ground and the gear up, drag is raised to 2 to slow the slide.
            if (onGround && !isLandingGearDown)
                body.drag = 2;
            else
                body.drag = 0;
        }
    }

    /// <summary>
    /// Forward speed is velocity along the plane's own Z axis, so it goes negative when moving
    /// backward. It is only capped from above, at maxSpeed.
    /// </summary>
    void CalculateSpeeds()
    {
        Vector3 localVelocity = body.transform.InverseTransformDirection(body.velocity);
        forwardSpeed = localVelocity.z;

        if (forwardSpeed > maxSpeed)
        {
            forwardSpeed = maxSpeed;
        }
    }

	/// <summary>
	/// Stores world heights for the sink alarm and measures altitude with a downward ray from the
	/// wheels, up to 5000 units. Water hits set overWater and are not counted as ground.
	/// </summary>
	void CalculateAltitude()
	{
        prevFixedAltitude = fixedAltitude;
        fixedAltitude = body.transform.position.y;

		PrevAltitude = Mathf.Lerp(PrevAltitude, altitude, 5f * Time.deltaTime);

		altitude = 0f;
        overWater = false;

        int WheelHitcount = 0;
        if (wheels.Count > 0)
        {
            foreach (WheelCollider curWheel in wheels)
            {
                if (Physics.Raycast(curWheel.transform.position, -Vector3.up, out hit, curWheel.collider.bounds.extents.y + 5000f, GroundLayerMask))
                {
                    if (hit.collider.tag == "Water")
                    {
                        overWater = true;
                    }
                    else
                    {
                        altitude += hit.distance;
                        WheelHitcount++;
                    }
                }

                // The loop stops after its first pass, so only the first wheel is cast and
                // WheelHitcount is 0 or 1.
                break;
            }


            if (WheelHitcount > 0)
            {
                //As calculated by the distance between the bottom of the plane and the ground
                altitude = Mathf.Clamp(onGround ? 0f : altitude / WheelHitcount * 8f - 0.05f, 0, int.MaxValue);
            }
            else
            {
                // With no ground hit (only water, or nothing within range), altitude falls back to
                // world Y × 8.
                altitude = fixedAltitude * 8f;
            }
        
        }

		if(!hasLeftGround && altitude >= 60 && !onGround)
		{
			hasLeftGround = true;
		}
	}

    /// <summary>
    /// Adds upward acceleration from the speed ratio, |g| and engine percent, times 6, capped at
    /// |g|. With ratio 0.1, engine 0.5 and g 9.81 this gives 2.94. Only forward gear applies it.
    /// </summary>
    void SetAntiGravity()
    {
        if (!onGround || !BodyTrigger.Instance.finished)
        {
            float gravityOffset = (forwardSpeed / maxSpeed) * Mathf.Abs(Physics.gravity.y) * enginePercent * (isLandingGearDown ? 6f : 6f);
            gravityOffset = gravityOffset > Mathf.Abs(Physics.gravity.y) ? Mathf.Abs(Physics.gravity.y) : gravityOffset;
            if (ControlManager.Instance.IsGearForward)
                body.AddForce(Vector3.up * gravityOffset, ForceMode.Acceleration);
        }
    }



	float hasBeenLowAltTime;
    float hasBeenTerrainWarn;

    bool highAltitudeActive;

    bool LossAltWarnPlaying;
    float hasBeenLossAltitudeWarn;

    /// <summary>
    /// Runs the low-altitude, high-altitude, terrain-ahead and sink-rate alerts. The first three
    /// share NextAnnounceCD, and each has a latch flag so it starts once and is cleared when its
    /// condition ends.
    /// </summary>
    void AltitudeAlertCheck()
    {
        NextAnnounceCD = NextAnnounceCD > 0 ? NextAnnounceCD - Time.deltaTime : 0f;
        // The low-altitude zone only counts with the gear up or over water. The plane must stay in
        // it for 3 s before the flash, message and pull-up loop start.
        if (altitude <= 100f && (isLandingGearDown == false || overWater))
        {
            hasBeenTerrainWarn = 0;

            hasBeenLowAltTime += Time.deltaTime;

            if (hasBeenLowAltTime >= 3.0f && !lowAltitudeActive && NextAnnounceCD <= 0)
            {
                NextAnnounceCD = 5f;
                CockpitLightManager.Instance.SetLightFlash("lowalt", 0.2f);
                TutorialManager.Instance.DisplaySuperBottomMessage(FPLocalization.Instance.GetTS("lowAltPullUp"), (int)TutorialManager._TutSide.FullMid, (int)TutorialManager._TutIdx.Warnings);                                        
                terrainHitActive = false;
                SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
                SoundHandler.playClip(SoundHandler.self.clip_pullup, true, true);
                lowAltitudeActive = true;
            }
        }
        else
        {
            hasBeenLowAltTime = 0.0f;

            if (lowAltitudeActive)
            {
                CockpitLightManager.Instance.SetLight("lowalt", false);
                TutorialManager.Instance.RemoveSuperBottomMessage((int)TutorialManager._TutSide.FullMid);
                SoundHandler.playClip(SoundHandler.self.clip_pullup, false);
                lowAltitudeActive = false;
            }

            // At 1500 altitude or above, the high-altitude light flashes and any terrain warning
            // stops.
            if (altitude >= 1500f)
            {
                if (!highAltitudeActive && NextAnnounceCD <= 0)
                {
                    NextAnnounceCD = 5f;
                    CockpitLightManager.Instance.SetLightFlash("highalt", 0.2f);                    
                    terrainHitActive = false;
                    SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
                    highAltitudeActive = true;
                }
            }
            else
            {
                if (highAltitudeActive)
                {
                    highAltitudeActive = false;
                    CockpitLightManager.Instance.SetLight("highalt", false);
                }

                // Between the two bands, outside the landing area and airborne, a ray is cast from
                // 27 units ahead of the nose and 3 up. It points along the heading with no
                // vertical part, up to 1500 units, and hitting ground for 1 s starts the terrain
                // warning.
                if (!BodyTrigger.Instance.inLandingArea && !onGround && !lowAltitudeActive &&
                Physics.Raycast(body.transform.position + (body.transform.forward * 27f) + (body.transform.up * 3f),
                    new Vector3(body.transform.forward.x, Vector3.forward.y, body.transform.forward.z), 1500, GroundLayerMask))                                                       
                {
                    hasBeenTerrainWarn += Time.deltaTime;
                    if (!terrainHitActive && hasBeenTerrainWarn >= 1f && NextAnnounceCD <= 0)
                    {
                        NextAnnounceCD = 5f;
                        terrainHitActive = true;
                        SoundHandler.playClip(SoundHandler.self.clip_terrain, true, true);
                    }
                }
                else
                {
                    hasBeenTerrainWarn = 0;
                    if (terrainHitActive)
                    {
                        terrainHitActive = false;
                        SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
                    }
                }
            }
        }

        // A sink rate is flagged when the plane drops 1 or more world units between two physics
        // steps. The alarm starts after 1 s of sinking without a break at or below 500 altitude.
        if (prevFixedAltitude - fixedAltitude >= 1)
        {
            if (altitude <= 500)
            {
                hasBeenLossAltitudeWarn += Time.deltaTime;
                if (hasBeenLossAltitudeWarn >= 1 && !LossAltWarnPlaying)
                {
                    LossAltWarnPlaying = true;
                    SoundHandler.playClip(SoundHandler.self.clip_alarm, true, false);
                }
            }

        }
        else
        {
            hasBeenLossAltitudeWarn = 0;
            if (LossAltWarnPlaying)
            {
                LossAltWarnPlaying = false;
                SoundHandler.playClip(SoundHandler.self.clip_alarm, false);
            }
        }
    }


    /// <summary>
    /// Multiplies velocity and angular velocity by a fraction each call. Since it runs every
    /// physics step, 0.95 per step leaves about 0.95^50 ≈ 7.7% of the speed after 50 steps.
    /// Finished or crashed planes use their own factors and return early.
    /// </summary>
    void dampenPlane()
    {
        if (BodyTrigger.Instance.finished || crashed)
        {
            if (!onGround)
            {
                body.angularVelocity *= 0.84f;
                body.velocity *= 0.96f;
            }
            else
            {
                body.angularVelocity *= 0.9f;
                body.velocity *= 0.96f;
            }
            return;
        }
        else if (onGround)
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

    /// <summary>
    /// Damps the body, then turns stick input into angular velocity changes. Rolling and yawing
    /// need the roll limits, up and down pitch need forward gear and pitch limits, and axes without
    /// input are eased back toward level.
    /// </summary>
    void doRotations(bool goodToGo = true)
    {
        dampenPlane();

        // Turn authority rises with engine percent to the fourth power, held to 0.2..0.45: 0.8
        // gives 0.41, 1.0 gives 0.45 and 0.5 gives 0.2.
        float rotationFactor = Mathf.Clamp(Mathf.Pow(enginePercent, 4), 0.2f, 0.45f);
        float yawFactor = (Persistent.Instance.isAccelerometerControls ? 0.1f : 0.1f) * rotationFactor;
        float rollFactor = (Persistent.Instance.isAccelerometerControls ? 0.15f : 0.15f) * rotationFactor;
        float pitchFactor = (Persistent.Instance.isAccelerometerControls ? 0.15f : 0.1f) * rotationFactor;

        bool downPitch = false;
        bool upPitch = false;
        bool leftRoll = false;
        bool rightRoll = false;


        if (wheels.Count > 0)
            wheels[2].steerAngle = 0;

        if (!onGround || !BodyTrigger.Instance.finished)
        {
            if (ControlManager.Instance.LeftPressed || ControlManager.Instance.RightPressed || ControlManager.Instance.UpPressed || ControlManager.Instance.DownPressed)
            {
                hasTurnedAtAll = true;
            }

            if (ControlManager.Instance.LeftPressed)
            {
                Vector3 changeTarg;

                leftRoll = true;
                if (!onGround)
                {
                    changeTarg = body.angularVelocity + (Quaternion.identity * (body.transform.forward * rollFactor * ControlManager.Instance.HorzAmount));

                    // The roll is only applied while the current roll stays under the 25-degree
                    // limit for that side. The small pitch and yaw parts are added even when the
                    // roll is refused.
                    if (validRoll(body.transform.localRotation.eulerAngles, 1))
                        body.angularVelocity = changeTarg;

                    body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchFactor * 0.1f * ControlManager.Instance.HorzAmount);

                    if (validYaw())
                        body.angularVelocity += Quaternion.identity * (Vector3.up * -yawFactor * ControlManager.Instance.HorzAmount);
                }
                else if (isLandingGearDown)
                {
                    // Ground steering works only with the gear down. Its yaw rate grows with
                    // engine percent up to 0.1 and flips sign when the engine runs in reverse.
                    body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * -ControlManager.Instance.HorzAmount * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0, 0.1f));
                }
                
            }

            if (ControlManager.Instance.RightPressed)
            {
                Vector3 changeTarg;

                rightRoll = true;
                if (!onGround)
                {
                    changeTarg = body.angularVelocity + (Quaternion.identity * (body.transform.forward * -rollFactor * ControlManager.Instance.HorzAmount));

                    if (validRoll(body.transform.localRotation.eulerAngles, 2))
                        body.angularVelocity = changeTarg;

                    body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchFactor * 0.1f * ControlManager.Instance.HorzAmount);

                    if (validYaw())
                        body.angularVelocity += Quaternion.identity * (Vector3.up * yawFactor * ControlManager.Instance.HorzAmount);
                }
                else if (isLandingGearDown)
                {
                    body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * ControlManager.Instance.HorzAmount * Mathf.Clamp(Mathf.Abs(enginePercent) * 2, 0, 0.1f));
                }
            }

            // Pitching up needs the plane airborne, in forward gear, and the pitch reading below
            // 35 degrees.
            if (ControlManager.Instance.UpPressed &&
                !onGround && ControlManager.Instance.IsGearForward &&
                getPitchDegrees() < 35f)
            {
                Vector3 changeTarg;

                upPitch = true;

                changeTarg = body.angularVelocity + (Quaternion.identity * (body.transform.right * pitchFactor * ControlManager.Instance.VertAmount));
                body.angularVelocity = changeTarg;
            }

            if (ControlManager.Instance.DownPressed && ControlManager.Instance.IsGearForward)
            {
                Vector3 changeTarg;

                if (!onGround)
                {
                    // Above 2000 altitude the down-pitch limit and rate shrink as 2000 / altitude,
                    // never below 0.2; at 4000 this gives 0.5.
                    float higherAltiSpeedOffset = altitude >= 2000f ? Mathf.Clamp(2000f / (altitude), 0.2f, 1f) : 1f;
                    // The pitch limit is -35r + (0.5 - r) × 35, with r the speed ratio. r = 0
                    // gives 17.5, r = 0.25 gives 0, and r = 0.5 gives -17.5, before the altitude
                    // scale.
                    if (getPitchDegrees() > (((-35f * (forwardSpeed / maxSpeed)) + (((0.5f) - forwardSpeed / maxSpeed) * 35f))) * higherAltiSpeedOffset)
                    {
                        downPitch = true;
                        changeTarg = body.angularVelocity + (Quaternion.identity * (body.transform.right * -pitchFactor * ControlManager.Instance.VertAmount * (forwardSpeed / maxSpeed) * 0.5f * higherAltiSpeedOffset));
                        body.angularVelocity = changeTarg;
                    }
                }
                else
                {
                    if (getPitchDegrees() > -35f * (forwardSpeed / maxSpeed))
                    {
                        downPitch = true;
                        changeTarg = body.angularVelocity + (Quaternion.identity * (body.transform.right * -pitchFactor / 2f * ControlManager.Instance.VertAmount));
                        body.angularVelocity = changeTarg;
                    }
                }
            }

            // With no roll input and more than 2 degrees of roll, a fixed push of ±0.1 turns the
            // plane back toward level. In the air it is scaled by half the speed ratio; on the
            // ground it is scaled by half.
            if (!leftRoll && !rightRoll)
            {
                float rot = getRollDegrees();
                float percent = forwardSpeed / maxSpeed;
                if (rot < -2 || rot > 2)
                {
                    Vector3 changeTarg;

                    float rotPercent = rot / 25;
                    float strength = rotPercent > 0 ? -0.1f : 0.1f;
                    changeTarg = body.angularVelocity + body.transform.forward * (0.5f * (!onGround ? percent : 1f)) * strength;
                    body.angularVelocity = changeTarg;
                }
            }

            // With no pitch input, pitch beyond ±2 degrees gets a ±0.1 push toward level. Airborne
            // with a doubled speed ratio of 0.5 or less, the push becomes 0.5 minus that ratio: a
            // ratio of 0.2 gives 0.3.
            if (!upPitch && !downPitch)
            {
                float rot = getPitchDegrees();
                float percent = forwardSpeed / maxSpeed * 2;
                if (rot < -2 || rot > 2 || (percent <= 0.5f && !onGround))
                {
                    float rotPercent = (rot / 35);
                    float strength = (percent <= 0.5f && !onGround) ? (0.5f - percent) : rotPercent > 0 ? -0.1f : 0.1f;
                    body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * strength);
                }
                
            }

        }
    }

    /// <summary>
    /// Places either this object or, with parent set, its parent, which then carries the body with
    /// it.
    /// </summary>
    public void setPlanePosition(Vector3 position, Quaternion rotation, bool parent = false)
    {
        if (parent)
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
    /// Formats to one decimal place. Under 0.1 the result is "0.0", 0.5 gives ".5" and gets a
    /// leading "0", 3 gives "3" and gets ".0", and 12.34 gives "12.3".
    /// </summary>
    string formatTime(float inVal)
    {
        string ret = inVal.ToString("#.#");
        ret = (inVal < 0.1f) ? "0.0" : (inVal < 1) ? "0" + ret : ret.IndexOf(".") == -1 ? ret + ".0" : ret;
        return ret;
    }

    //returns a value from -180 to 180
    public float fixDegrees(float iVal)
    {
        float val = iVal;
        for (; val < 0; val += 360) ;
        for (; val > 360; val -= 360) ;
        if (val > 180) val -= 360;
        return val;
    }

    public bool validPitch()
    {
        return true;
    }

    /// <summary>
    /// Heading in -180..180. Since fixDegrees never returns -180, this is only false when the
    /// heading is exactly 180.
    /// </summary>
    public bool validYaw()
    {
        float degrees = fixDegrees(body.transform.localEulerAngles.y);
        return Mathf.Abs(degrees) < 180;
    }

    /// <summary>
    /// Direction 1 allows more left roll while the roll is under 25 degrees. Any other direction
    /// allows more right roll while it is above -25.
    /// </summary>
    public bool validRoll(Vector3 reqRotation, int direction)
    {
        float fix = fixDegrees(reqRotation.z);
        if (direction == 1)//roll is left
        {
            return (fix < 25);
        }
        else
        {
            return (fix > -25);
        }
    }

    /// <summary>
    /// Roll and pitch readings come from the local Euler angles, wrapped by fixDegrees so checks
    /// against ±25 and ±35 work across the 0/360 seam.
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
