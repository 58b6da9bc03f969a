using UnityEngine;

// Sits on the cockpit camera and docks it onto one of its dock points, so it rides along with
// that point.
public class DockToCameraPoint : MonoBehaviour
{
	public static DockToCameraPoint Instance;

	public Transform[] DockPoints;

	void Awake()
	{
		Instance = this;
	}

	public void SwitchToDockPoint(int pointID)
	{
		transform.parent = DockPoints[pointID];
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
