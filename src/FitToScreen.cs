/*
 * Stretches TargetTexture's pixel inset to cover the whole screen once, in Awake.
 */
using UnityEngine;

public class FitToScreen : MonoBehaviour {
	
	public GUITexture TargetTexture;
	
	void Awake() {
		TargetTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
}
