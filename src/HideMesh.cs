using UnityEngine;

public class HideMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides only the renderer; the object and its collider stay active.
		if (renderer) renderer.enabled = false;
	}
}
