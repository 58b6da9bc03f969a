/*
 * Sorts the trigger volumes the vehicle body touches by tag and acts on each kind. Hoop contacts
 * call planeContact on the hoop's LoopScript. Out-of-bounds volumes are counted so the no-fly flag
 * stays set until the last one is left. A landing volume sets inLandingArea, and while it is set
 * Update keeps calling planeContact. Any other tag is treated as a crash and goes through doCrash.
 * The gamemode's PlaneType picks the vehicle: 1 is Motorcycle_Controller and 2 is
 * Cockpit_PlaneScript.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
    /// <summary>
    /// Only the first BodyTrigger to wake assigns this; later instances leave it unchanged.
    /// </summary>
    public static BodyTrigger Instance;    
    /// <summary>
    /// Counts the OOB volumes overlapped right now. Example: enter A (1), enter B (2), exit A (1)
    /// and the flag stays set; exit B (0) and it clears.
    /// </summary>
    private int NestedOOBTriggers;
    public bool inLandingArea { get; set; }
    public bool finished { get; set; }
    /// <summary>
    /// Holds the object of the most recent trigger entered, whatever its tag, and is read by Update
    /// while in a landing area.
    /// </summary>
    private GameObject LastTriggerEnter;

    private void Awake()
    {   
        if (!Instance)
            Instance = this;
        inLandingArea = false;
        finished = false;
    }

    private void Update()
    {
        // While inside a landing area, planeContact is called every frame on the last entered
        // object if it carries a LoopScript.
        if (inLandingArea)
        {
            if (LastTriggerEnter.GetComponent<LoopScript>() != null)
                LastTriggerEnter.GetComponent<LoopScript>().planeContact();
        }        
    }

    private void OnTriggerEnter(Collider obj)
    {                
        LastTriggerEnter = obj.gameObject;
        switch (obj.gameObject.tag)
        {                        
            case "HoopTrigger":
                obj.GetComponent<LoopScript>().planeContact();
                break;

            case "OOBTrigger":                
                NestedOOBTriggers++;                
                // A PlaneType other than 1 or 2 sets no flag, but the nesting count is still
                // raised.
                switch(GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType)
                    {
                        case 1:
                            Motorcycle_Controller.Instance.isPlayerInNoFlyZone = true;
                            break;
                        case 2:
                            Cockpit_PlaneScript.Instance.isPlayerInNoFlyZone = true;
                            break;
                    }
                break;

            case "LandingTrigger":
                inLandingArea = true;
                break;

            // Entering these tags changes nothing beyond LastTriggerEnter.
            case "IgnorePlane":
                break;

            case "StartTrigger":
                break;

            case "Finish":
                break;

            default:
                // crash                   
                switch (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType)
                {
                    case 1:
                       if (!Motorcycle_Controller.Instance.crashed)
                            doCrash(0, obj.gameObject);
                        break;
                    case 2:
                        if (!Cockpit_PlaneScript.Instance.crashed)
                            doCrash(0, obj.gameObject);
                        break;
                }
                break;
        }
    }



    private void OnTriggerExit(Collider obj)
    {
        switch (obj.gameObject.tag)
        {
            case "LandingTrigger":
                inLandingArea = false;
                break;

            case "OOBTrigger":
                NestedOOBTriggers--;

                // The flag is left set while any other OOB volume still overlaps.
                if (NestedOOBTriggers > 0) { return; }
                switch (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType)
                {
                    case 1:
                        Motorcycle_Controller.Instance.isPlayerInNoFlyZone = false;
                        break;
                    case 2:
                        Cockpit_PlaneScript.Instance.isPlayerInNoFlyZone = false;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// A CrashReasonID of 3 skips the first crash clip. The vehicle's OnCrash runs only if it has
    /// not crashed yet, while the later clips and LevelFailed with the reason ID run on every call.
    /// </summary>
    public void doCrash(int CrashReasonID = 0, GameObject crashedInto = null)
    {
        if(CrashReasonID != 3)
            SoundHandler.playClip(SoundHandler.self.clip_crash);

        switch (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType)
        {
            case 1:
                if (!Motorcycle_Controller.Instance.crashed)
                    Motorcycle_Controller.Instance.OnCrash(crashedInto);
                break;
            case 2:
                if (!Cockpit_PlaneScript.Instance.crashed)
                    Cockpit_PlaneScript.Instance.OnCrash(crashedInto);
                break;
        }
        
        SoundHandler.playClip(SoundHandler.self.clip_crash);
        SoundHandler.playClip(SoundHandler.self.clip_crash_2);        
        GamemodeManager.Instance.LevelFailed(CrashReasonID);
    }
   
}
