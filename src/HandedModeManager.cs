/*
 * Mirrors the UI between handedness modes 1 and 2, stored in Persistent.Instance.HandedMode, when
 * SwitchHanded is called or the H key is pressed. For each listed widget it swaps and mirrors the
 * left and right anchor fractions, so a widget anchored near one screen edge moves to the other.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandedModeManager : MonoBehaviour {
	public static HandedModeManager Instance;

	public GameObject TutorialContainer;

	public List<UIWidget> HandedSwitchingObjects = new List<UIWidget>();

	void Awake () {
		Instance = this;
	}

	void Update(){
		if (Input.GetKeyDown(KeyCode.H)){
			SwitchHanded();
		}
	}

	public void SwitchHanded(){
		int PreviousHandedMode = Persistent.Instance.HandedMode;
		// Any value other than 1, including an unset one, becomes 1.
		Persistent.Instance.HandedMode = (PreviousHandedMode == 1) ? 2 : 1;

		foreach (UIWidget Widget in HandedSwitchingObjects) {
			// Each widget is briefly activated so its anchors can be recomputed, then restored to
			// its own state (a hidden parent screen does not count).
			bool wasActive = Widget.gameObject.activeSelf;
			bool wasEnabled = Widget.enabled;

			Widget.gameObject.SetActive(true);
			Widget.enabled = true;

			// Direct children of TutorialContainer are flipped horizontally through scale: x
			// becomes 1 when leaving mode 2 and -1 otherwise.
			if (Widget.cachedTransform.parent.gameObject == TutorialContainer){
				Widget.transform.localScale = new Vector3(
					(PreviousHandedMode == 2) ? 1f : -1f,
					1f,
					1f
				);
			}
			
			float OldLeft = Widget.leftAnchor.relative;
			float OldRight = Widget.rightAnchor.relative;

			// InverseLerp(1, 0, r) equals 1 - r clamped to 0..1, so anchors 0.1 and 0.3 become 0.7
			// and 0.9. Swapping the sides keeps left below right.
			Widget.leftAnchor.relative = Mathf.InverseLerp(1f, 0f, OldRight);
			Widget.rightAnchor.relative = Mathf.InverseLerp(1f, 0f, OldLeft);

			Widget.UpdateAnchors();

			Widget.enabled = wasEnabled;
			Widget.gameObject.SetActive(wasActive);
		}
	}
}
