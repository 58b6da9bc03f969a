/*
 * Each frame, turns this object toward the goal direction combined with the inverse of the plane
 * body's rotation.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour
    {
        private void Update()
        {
            Quaternion toGoal = Quaternion.LookRotation((Persistent.Instance.GoalPosition - Cockpit_PlaneScript.Instance.body.transform.position).normalized);
            // A Slerp factor of 2 × deltaTime is about 0.033 at 60 fps, so each frame closes
            // roughly 3% of the remaining angle.
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, toGoal * Quaternion.Inverse(Cockpit_PlaneScript.Instance.body.transform.rotation), Time.deltaTime * 2f);
        }
    }
