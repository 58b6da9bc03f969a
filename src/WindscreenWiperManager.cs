/*
 * Swings a list of wiper objects through a quarter turn and back, driven frame by frame in Update.
 * SetWiperSpeed sets the sweep speed and the rest interval, and primes the rest timer so that,
 * with a positive interval, the next resting frame starts a sweep. A sweep runs while
 * RotationPercentage or TargetPercentage is above zero: progress climbs to 1, the target drops to
 * 0, and progress falls back to 0, which restarts the rest timer. Awake publishes the static
 * Instance and removes this component if fewer than two wipers are listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindscreenWiperManager : MonoBehaviour 
{
    public static WindscreenWiperManager Instance;

    public List<GameObject> WindScreenWipers = new List<GameObject>();

    private float _RotationSpeed;
    private float _RotationInterval;

    /// <summary>
    /// Sweep progress from 0 to 1, mapped to a Z angle from 0 to -90 degrees.
    /// </summary>
    private float RotationPercentage;
    /// <summary>
    /// Set to 1 to start the outward swing, and reset to 0 at full extent so the wipers return.
    /// </summary>
    private float TargetPercentage;
     
    private float TimeSinceLastClean;

    public float RotationSpeed
    {
        set { _RotationSpeed = value; }
        get { return _RotationSpeed; }
    }

    public float RotationInterval
    {
        set { _RotationInterval = value; }
        get { return _RotationInterval; }
    }

    void Awake()
    {
        Instance = this;

        if(WindScreenWipers.Count < 2)
        {
            Debug.LogWarning("Not enough Windscreen wipers defined for WindScreenWipers!", this.gameObject);
            Destroy(this);
        }
    }

    public void SetWiperSpeed(float Rotation, float Interval)
    {
        RotationSpeed = Rotation;
        RotationInterval = Interval;
        TimeSinceLastClean = RotationInterval;
    }

    void Update()
    {
        if(RotationSpeed <= 0)
            return;
        if(RotationPercentage > 0 || TargetPercentage > 0)
        {
            // Only true on the first frame of a sweep and on the frame after reaching 1; after the
            // return clamps to 0 the outer check fails, so no sound plays there.
            if(RotationPercentage == 0 || RotationPercentage == 1)
            {
                SoundHandler.playClip(SoundHandler.self.clip_windscreen, true, false, 1f);
            }
            if(TargetPercentage >= 1)
            {
                // Example: with speed 2 each half of the sweep takes 0.5 seconds.
                RotationPercentage += RotationSpeed * Time.deltaTime;
                if(RotationPercentage >= 1)
                {
                    RotationPercentage = 1;
                    TargetPercentage = 0;
                }
            }
            else
            {
                RotationPercentage -= RotationSpeed * Time.deltaTime;
                if(RotationPercentage <= 0)
                {
                    RotationPercentage = 0;
                    TimeSinceLastClean = 0;
                }
            }

            foreach(GameObject WindScreenWiper in WindScreenWipers)
            {
                Vector3 rotation = (WindScreenWiper.transform.localRotation).eulerAngles;
                // Keeps X and Y and overwrites Z; progress 0.5 gives -45 degrees.
                WindScreenWiper.transform.localRotation = Quaternion.Euler(new Vector3(rotation.x, rotation.y, -(RotationPercentage * 90)));
            }
        }
        else if(RotationInterval > 0)
        {
            // Counts only while the wipers rest.
            TimeSinceLastClean += Time.deltaTime;
            if(TimeSinceLastClean >= RotationInterval) 
            {
                TargetPercentage = 1; 
            }
        }
    }
}
