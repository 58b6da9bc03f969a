using UnityEngine;

// Distance from the cockpit plane to the level's destination (the last ring), height ignored.
public class DistanceFromDest : MonoBehaviour
{
	public static DistanceFromDest Instance;

	void Awake()
	{
		Instance = this;
	}

	public float PlaneDistanceNoY
	{
		get
		{
			Vector3 offset = Persistent.Instance.GoalPosition - Cockpit_PlaneScript.Instance.body.transform.position;
			offset.y = 0f;
			return offset.magnitude;
		}
	}
}
