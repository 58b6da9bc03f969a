/*
 * Flies the object forward every frame while turning it toward the current waypoint in
 * WaypointCam's shared static array. Once it comes within magnitudeMax of that waypoint it moves
 * to the next one, and after the last it loops back to the first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
    /// <summary>
    /// Index into WaypointCam.waypoints; wraps to 0 after the last entry.
    /// </summary>
    private int currentWaypoint = 0;
	
	public float rotateSpeed = 1f;
    public float moveSpeed = 10f;
	public float magnitudeMax = 10f;
	
	void Update() {
		if (WaypointCam.waypoints.Length > 0) {
			// This is computed before this frame's move, so the waypoint switch below uses the
			// distance from where the camera started the frame, measured in its local space.
			Vector3 relativePos = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z));
			Vector3 position = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
			
			Quaternion rotation = Quaternion.LookRotation(position - transform.position);
			// Slerp closes only part of the angle each frame, so the path curves instead of
			// snapping toward the waypoint.
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			transform.position += forward * moveSpeed * Time.deltaTime;
			
			if (relativePos.magnitude < magnitudeMax) {
				currentWaypoint++;
				if (currentWaypoint >= WaypointCam.waypoints.Length) {
					currentWaypoint = 0;
				}
			}
		}
	}	
}
