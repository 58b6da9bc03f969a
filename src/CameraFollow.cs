/*
 * Drives the camera's Rigidbody in physics steps toward a target that depends on three things:
 * menu mode, third or first person, and CurCameraMode. SetMenuMode, SetThirdPersonView and
 * SetFirstPersonView switch these states, and NextCameraMode cycles the third-person mode. In
 * third person the camera either looks at CameraLookAt or copies the vehicle body's rotation. In
 * first person it copies the body rotation. The active vehicle is chosen through the gamemode's
 * PlaneType, and in third person the camera stops following once that vehicle has crashed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Each instance's Awake overwrites this, so the last one to wake is kept.
    /// </summary>
    public static CameraFollow Instance;

    private Camera MainCamera;

    /// <summary>
    /// Captured from the camera's starting position in Awake and used as the target while in menu
    /// mode.
    /// </summary>
    private Vector3 _CameraMenuPosition;
    public Vector3 CameraMenuPosition
    {
        get { return _CameraMenuPosition; }
        set { _CameraMenuPosition = value; }
    }
    public Transform CameraPlaneForwardPosition;
    public Transform CameraPlaneReversePosition;
    public Transform CameraPlaneFirstPersonPosition;
    public Transform CameraLookAt;

    private bool isMenuMode = true;
    private bool isThirdPerson = false;
    public enum _Mode { Chase, Plane, Reverse }
    /// <summary>
    /// Holds 0, 1 or 2. In third person, 0 is the forward chase position with smoothing, 1 the
    /// first-person mount and 2 the reverse position, both snapped.
    /// </summary>
    public int CurCameraMode;

    /// <summary>
    /// In third person this is overwritten every physics step by the selected camera mode.
    /// </summary>
    public bool PositionLerp = true;
    public float PositionLerpSpeed = 5;
    public Rigidbody SelfRigidbody;
    public bool AngleLerp = true;
    public float LerpSpeedX = 5;
    public float LerpSpeedY = 3;
    public float LerpSpeedZ = 5;
    private void Awake()
    {
        Instance = this;
        MainCamera = GetComponent<Camera>();
        CameraMenuPosition = transform.position;        
    }

    public void NextCameraMode()
    {
        CurCameraMode++;
        // Cycles 0, 1, 2, then back to 0.
        if (CurCameraMode > 2) { CurCameraMode = 0; }
    }
    private void FixedUpdate()
    {
        // A negative gamemode index skips the crash check, so ModeInfo is not indexed here.
        if (GamemodeManager.Instance.CurrentGamemode >= 0)
        {
            if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 1)
            {
                // In third person outside the menu, both movement and rotation stop once the
                // vehicle has crashed.
                if (!isMenuMode && isThirdPerson && Motorcycle_Controller.Instance.crashed)
                    return;
            }
            else if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 2)
            {
                if (!isMenuMode && isThirdPerson && Cockpit_PlaneScript.Instance.crashed)
                    return;
            }
        }
        Vector3 PlaneTPos = Vector3.zero;
        if (isThirdPerson && !isMenuMode)
        {
            // If neither controller exists, PlaneTPos stays at the world origin.
            if (Motorcycle_Controller.Instance != null || Cockpit_PlaneScript.Instance != null)
            {
                switch (CurCameraMode)
                {
                    case 0:
                    default:
                        PlaneTPos = CameraPlaneForwardPosition.position;
                        PositionLerp = true;
                        break;
                    case 1:
                        PlaneTPos = CameraPlaneFirstPersonPosition.position;
                        PositionLerp = false;
                        break;

                    case 2:
                        PlaneTPos = CameraPlaneReversePosition.position;
                        PositionLerp = false;
                        break;
                }
            }
        }

        // The target comes from the first match: menu position, then the third-person position,
        // else the first-person mount.
        Vector3 TargetPos = isMenuMode ? CameraMenuPosition : isThirdPerson ? PlaneTPos : CameraPlaneFirstPersonPosition.position;
        // With smoothing, each step covers PositionLerpSpeed times fixedDeltaTime of the gap. For
        // example, 5 × 0.02 = 0.1, a tenth of the remaining distance. Without smoothing the camera
        // snaps.
        SelfRigidbody.MovePosition((PositionLerp) ? Vector3.Lerp(transform.position,
                                                                                 TargetPos,
                                                                                 PositionLerpSpeed * Time.fixedDeltaTime) : TargetPos);

        if (isThirdPerson && CameraLookAt != null)
        {
            Vector3 relativePos = CameraLookAt.position - transform.position;            
            Vector3 TargetERot = Vector3.zero;
            if (Motorcycle_Controller.Instance != null)
            {                
                // Mode 0 or below aims at CameraLookAt, and higher modes copy the body rotation.
                // When both controllers exist the plane's result wins, since it is assigned
                // second.
                TargetERot = CurCameraMode <= 0 ? Quaternion.LookRotation(relativePos).eulerAngles : Motorcycle_Controller.Instance.body.transform.rotation.eulerAngles;
            }
            if (Cockpit_PlaneScript.Instance != null)
            {
                TargetERot = CurCameraMode <= 0 ? Quaternion.LookRotation(relativePos).eulerAngles : Cockpit_PlaneScript.Instance.body.transform.rotation.eulerAngles;
            }

            // Only pitch is smoothed, using LerpAngle to handle wrap at 360 degrees; yaw and roll
            // are applied directly.
            SelfRigidbody.MoveRotation(Quaternion.Euler(Mathf.LerpAngle(transform.rotation.eulerAngles.x,
                                                                                                      TargetERot.x,
                                                                                                      LerpSpeedX * Time.fixedDeltaTime),
                                                                                                        TargetERot.y,
                                                                                                        TargetERot.z));
        }
        else
        {            
            // In first person the rotation follows the active vehicle body, and in menu mode it is
            // left untouched.
            if (!isMenuMode)
            {
                if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 1)
                {
                    if (Motorcycle_Controller.Instance != null) 
                        SelfRigidbody.MoveRotation(Motorcycle_Controller.Instance.body.rotation);
                }
                if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 2)
                {
                    if (Cockpit_PlaneScript.Instance != null)
                        SelfRigidbody.MoveRotation(Cockpit_PlaneScript.Instance.body.rotation);
                }
            }
        }
    }

    public void SetThirdPersonView(Transform CamLookView)
    {
        CameraLookAt = CamLookView;
        isThirdPerson = true;
    }

    public void SetFirstPersonView()
    {
        CameraLookAt = null;
        isThirdPerson = false;
    }

    public void SetMenuMode(bool state)
    {
        // Entering menu mode also clears the look target and drops to first person.
        if (state)
            SetFirstPersonView();
        isMenuMode = state;
    }

    public void SetOnPlayerInstansedPos(Transform pos)
    {
        // This sets the transform directly rather than going through MovePosition.
        transform.position = pos.position;
    }
}
