// Stand-in for Unity's UnityEngine.Input and KeyCode: input state the host feeds (SetKey, SetAxis, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, B, D, E, G, H, N, O, P, U, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input
	{
		public static Vector3 acceleration;
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); acceleration = Vector3.zero; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>
		/// An axis never set gives 0 in this stub, where Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}
	}
}
