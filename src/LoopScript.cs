/*
 * Drives one checkpoint ring. On its first Update after MeshRadar exists, the ring registers a
 * radar blip and sets its starting look: loop 0 is active and every other loop is inactive. It
 * also reports id + 1 to Persistent, except for the last loop. After that it compares its id with
 * Persistent's CurrentLoopID each frame to swap LoopManager materials, move its blip and animate
 * the outer ring. planeContact then either advances the loop ID or completes the level. Beacons
 * skip the per-frame tracking and ignore contact.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour
{
    public GameObject innerRing;
    public GameObject outerRing;
	public int id;
    public bool isLast;
    public bool isLanding;
    public bool isBeacon;

    /// <summary>
    /// isCurrent is recomputed every frame for non-beacons; isPrevCurrent keeps last frame's value
    /// so the code reacts only on the frame the state changes.
    /// </summary>
    public bool isCurrent { get; private set; }
    public bool isPrevCurrent { get; private set; }

    void OnEnable() 
    {
        if (isLast)
        {
            // Runs on every enable, so the last loop re-reports its position as the goal each
            // time.
            Persistent.Instance.SetGoalPosition(transform.position);
        }

        if (isLanding)
            tag = "LandingTrigger";
    }

    private float TotalTime;
    private bool HasSelfSetup;
    private float ScaleVal = 1.0f;
    void Update()
    {
        // Setup waits for MeshRadar.Instance because blips can't be registered before it exists,
        // and HasSelfSetup makes it run once.
        if (!HasSelfSetup && MeshRadar.Instance)
        {
            if (isLast)
            {
                // Radar colour codes: 0 gray, 1 green (current), 2 yellow (last loop).
                MeshRadar.Instance.SetBlip(id, transform.position, 2);
            }
            else
            {
                MeshRadar.Instance.SetBlip(id, transform.position, 0);
                if (id == 0)
                {
                    ActivateSelf();
                }
                else
                {
                    DeactivateSelf();
                }

                // Each non-last loop reports one past its own id; for example, id 3 reports 4.
                Persistent.Instance.SetMaxLoopID(id + 1);
            }

            HasSelfSetup = true;
        }

        // Nothing below runs before setup, so isPrevCurrent stays false until then.
        if (!HasSelfSetup)
            return;

        if (!isBeacon)
        {
            isCurrent = Persistent.Instance.CurrentLoopID == id;
            // Reacts only on transitions. After planeContact advances the loop ID, the next frame
            // finds isPrevCurrent true and isCurrent false, so the ring deactivates and its blip
            // is removed here.
            if (isCurrent && !isPrevCurrent)
            {
                ActivateSelf();
                MeshRadar.Instance.SetBlip(id, transform.position, 1);
            }
            else if (isPrevCurrent && !isCurrent)
            {
                DeactivateSelf();
                MeshRadar.Instance.RemoveBlip(id);
            }

            if (isCurrent && outerRing != null)
            {
                // TotalTime grows only while current, so the pulse and spin continue from where
                // they stopped.
                TotalTime += Time.deltaTime;
                // Pulses between 1.0 and 1.2 with a period of about 1.57 s. For example, at t =
                // 0.785 s, sin(1.57) is about 1, which gives a scale of 1.2.
                ScaleVal = 1.0f + (Mathf.Abs(Mathf.Sin(TotalTime * 2) * 0.2f));
                outerRing.transform.localScale = new Vector3(ScaleVal, ScaleVal, 1);
                // Spins 30 degrees per second about the ring's z axis.
                outerRing.transform.localEulerAngles = new Vector3(0, 0, TotalTime * 30);
            }
        }

        // Saved after the comparisons so the next frame can detect a change.
        isPrevCurrent = isCurrent;
    }

    /// <summary>
    /// Shows the outer ring and gives the outer ring, the inner ring and the inner ring's direct
    /// children the enabled material.
    /// </summary>
    void ActivateSelf()
    {
        if (outerRing)
        {
            outerRing.SetActive(true);
            if (outerRing.renderer && outerRing.renderer.material)
            {
                outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
            }
        }

        if (innerRing && innerRing.renderer && innerRing.renderer.material)
        {
            innerRing.renderer.material = LoopManager.self.mat_loop_enabled;

            foreach (Transform particle in innerRing.transform)
            {
                if (particle.renderer && LoopManager.self)
                {
                    particle.renderer.material = LoopManager.self.mat_loop_enabled;
                }
            }
        }
    }

    /// <summary>
    /// Hides the outer ring and gives it the disabled material. Non-beacons recolour the inner ring
    /// and its children, while beacons shrink the inner ring to a fifth of its current scale.
    /// Particle emission on the inner ring stops in both cases.
    /// </summary>
    void DeactivateSelf()
    {
        if(outerRing)
		{
			outerRing.SetActive(false);
			outerRing.renderer.material = LoopManager.self.mat_loop_disabled;
		}

        if (innerRing)
        {
            if (!isBeacon)
            {
                if (innerRing && innerRing.renderer && innerRing.renderer.material)
                {
                    innerRing.renderer.material = LoopManager.self.mat_loop_disabled;

                    foreach (Transform particle in innerRing.transform)
                    {
                        if (particle.renderer && LoopManager.self)
                        {
                            particle.renderer.material = LoopManager.self.mat_loop_disabled;
                        }
                    }
                }
            }
            else
            {
                innerRing.transform.localScale *= 0.2f;
            }

            if (innerRing.particleSystem)
            {
                innerRing.particleSystem.enableEmission = false;
            }
            if (innerRing.particleSystem)
            {
                innerRing.particleSystem.Stop();
            }
            if (innerRing.particleEmitter)
            {
                innerRing.particleEmitter.enabled = false;
            }
        }

    }

	/// <summary>
	/// Beacons ignore contact. Any other contact starts the level countdown when a motorcycle
	/// controller exists.
	/// </summary>
	public void planeContact() 
	{
        if (isBeacon)
            return;

        if(Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.LevelTimeCountdown(true);
        }

	    if (isLanding)
	    {
	        var landedSafely = false;
	        var speed = 0f;
            // Speed comes from the motorcycle if present, otherwise from the plane.
            if (Motorcycle_Controller.Instance != null)
	            speed = Motorcycle_Controller.Instance.forwardSpeed;
            else
                speed = Cockpit_PlaneScript.Instance.forwardSpeed;

	        // Counts as landed only below 0.1 in either direction. For example, 0.05 completes the
	        // level, while 0.2 does nothing and the next contact is checked again.
	        if (Mathf.Abs(speed) < 0.1f)
	            landedSafely = true;
	        else
	            landedSafely = false;

            if (landedSafely)
                GamemodeManager.Instance.LevelComplete();
	    }
        else if (isCurrent)
		{
            // Cleared at once so a second contact before the next Update can't advance the loop
            // twice.
            isCurrent = false;
            SoundHandler.playClip(SoundHandler.self.clip_pop, true, false, 1f);
			DeactivateSelf();
			if(isLast)
            {
                GamemodeManager.Instance.LevelComplete();
            }
			else
			{
				// The next loop's Update picks up the new ID and activates itself.
				Persistent.Instance.IncLoopID();
			}
		}
	}
}
