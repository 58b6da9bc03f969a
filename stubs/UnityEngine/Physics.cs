// Stand-in for Unity's physics (Physics, Rigidbody, ForceMode, RigidbodyConstraints, Collider, Collider2D, WheelCollider, WheelHit, WheelFrictionCurve, RaycastHit, LayerMask): plain integration without collisions, raycasts against collider bounds.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		Vector3 acceleration;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// The mass is 1, so a force and an acceleration move the body alike.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { acceleration += force; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		internal static void StepAll(float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
				if (rb) rb.Step(dt);
		}

		void Step(float dt)
		{
			Vector3 v = (velocity + (Physics.gravity + acceleration) * dt) * Mathf.Clamp01(1f - drag * dt);
			acceleration = Vector3.zero;
			if (Frozen(RigidbodyConstraints.FreezePositionX)) v.x = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionY)) v.y = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) v.z = 0;
			velocity = v;
			transform.position += v * dt;
			Vector3 w = freezeRotation ? Vector3.zero : angularVelocity * Mathf.Clamp01(1f - 0.05f * dt);
			if (Frozen(RigidbodyConstraints.FreezeRotationX)) w.x = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationY)) w.y = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationZ)) w.z = 0;
			angularVelocity = w;
			if (w.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public Bounds bounds { get { return BoxOf(transform); } }

		// A unit box around the object, scaled as the object is.
		internal static Bounds BoxOf(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public struct WheelFrictionCurve { public float stiffness; }

	public struct WheelHit { public float force; public Collider collider; }

	// No contacts are computed: the host sets isGrounded.
	public class WheelCollider : Collider
	{
		public bool isGrounded;
		public float suspensionDistance, steerAngle;
		public WheelFrictionCurve sidewaysFriction, forwardFriction;

		/// <summary>
		/// This always gives false and an empty hit, even when isGrounded is true, whereas Unity
		/// fills in the contact when the wheel touches ground.
		/// </summary>
		public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit(); return false; }
	}

	public class Collider2D : Behaviour { }

	public struct RaycastHit { public Collider collider; public float distance; }

	public struct LayerMask
	{
		int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		public static int NameToLayer(string name)
		{
			// Only these two names resolve, whereas Unity also resolves the other layer names set
			// up in the project.
			switch (name)
			{
				case "Default": return 0;
				case "Water": return 4;
				default: return -1;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (!c || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Enter(c.bounds, origin, d);
				if (t >= 0f && t <= best) { best = t; hit.collider = c; hit.distance = t; }
			}
			return hit.collider != null;
		}

		// Distance along the ray where it enters the box; -1 when it misses or starts inside.
		static float Enter(Bounds b, Vector3 o, Vector3 d)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = b.min[i], hi = b.max[i], oi = o[i], di = d[i];
				if (Mathf.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi) return -1f;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			return tMin <= tMax && tMin > 0f ? tMin : -1f;
		}
	}
}
