// The host's part that Unity and NGUI play: runs frames and delivers the taps, presses, drags and triggers
// that NGUI and the physics engine would send. Used by the example and the tests; no script in src/ calls it.
using UnityEngine;

public static class Host
{
	public const float Dt = 1f / 60f;

	public static void Frames(int count, float dt = Dt) { for (int i = 0; i < count; i++) Engine.Step(dt); }
	public static void Seconds(float seconds, float dt = Dt) { Frames(Mathf.CeilToInt(seconds / dt), dt); }

	public static void Press(GameObject go, bool pressed) { go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); }
	public static void Tap(GameObject go)
	{
		Press(go, true);
		Press(go, false);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	public static void Tap(Component c) { Tap(c.gameObject); }
	public static void Drag(GameObject go, Vector2 delta) { go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver); }
	public static void DragEnd(GameObject go) { go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver); }
	public static void Trigger(GameObject go, Collider other, bool enter) { go.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", other, SendMessageOptions.DontRequireReceiver); }
	public static void Focus(bool focus)
	{
		foreach (GameObject g in Engine.Objects.ToArray()) if (g.transform.parent == null) g.BroadcastMessage("OnApplicationFocus", focus);
	}
}
