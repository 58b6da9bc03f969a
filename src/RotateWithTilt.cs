/*
 * Rolls the object about its local z axis to follow sideways device tilt, smoothed each frame.
 */
using UnityEngine;

public class RotateWithTilt : MonoBehaviour
{
    private float LastAccel;
    private void Update()
    {
        Vector3 Accel = Input.acceleration;
        transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(LastAccel, -Accel.x * 3, Time.deltaTime * 10));
        LastAccel = transform.localEulerAngles.z;
    }
}
