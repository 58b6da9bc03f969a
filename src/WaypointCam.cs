/*
 * Collects its own Transform and its children's into the static waypoints array that FlyCam steers
 * through, and draws them as editor gizmos.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public static Transform[] waypoints;

	public Color WaypointsColor = new Color(1, 0, 0, 1);
	public bool draw = true;
	
	void Awake() {
		// GetComponentsInChildren includes this object's own Transform among the waypoints.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}
	
	void OnDrawGizmos() {
		if (draw) {
			// Refilled here as well so the gizmos follow waypoints added or moved in the editor.
			waypoints = gameObject.GetComponentsInChildren<Transform>();
			foreach(Transform go in waypoints) {
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere(go.position, 1);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere(go.position, 6);
			}
		}
	}
}
