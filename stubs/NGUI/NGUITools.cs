// Stand-in for NGUI's NGUITools helpers: copying templates under a parent, removing children, a random integer and the UI sound volume.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	// A copy of prefab under parent, keeping the prefab's local position, rotation and scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform p = prefab.transform, t = go.transform;
			t.parent = parent.transform;
			t.localPosition = p.localPosition;
			t.localRotation = p.localRotation;
			t.localScale = p.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	// Children are detached at once and destroyed at the end of the frame.
	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount; i-- > 0; )
		{
			GameObject child = t.GetChild(i).gameObject;
			child.transform.parent = null;
			Object.Destroy(child);
		}
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}

	// Editor bookkeeping in NGUI; nothing to record here.
	public static void SetDirty(Object obj) { }

	// Widgets have no panel to redraw them here.
	public static void MarkParentAsChanged(GameObject go) { }

	// Widgets have no collider sizes to fit here.
	public static void UpdateWidgetCollider(GameObject go) { }
}
