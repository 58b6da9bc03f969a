// Stand-in for Unity's UnityEngine.Camera: keeps its settings and projects world points with a plain perspective or orthographic projection from its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float[] layerCullDistances = new float[32];

		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (any == null) any = c;
				}
				// With no enabled camera tagged MainCamera this gives the first enabled camera
				// found, where Unity gives null.
				return any;
			}
		}

		public int pixelWidth { get { return (int)(rect.width * Screen.width); } }
		int pixelHeight { get { return (int)(rect.height * Screen.height); } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float halfH = orthographic ? orthographicSize : l.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
			return new Vector3(0.5f + l.x / (2f * halfH * aspect), 0.5f + l.y / (2f * halfH), l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
	}
}
