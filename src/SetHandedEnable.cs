/*
 * Each time the object is enabled, mirrors its horizontal position for left-handed mode, using the
 * local position recorded in Awake.
 */
using UnityEngine;

public class SetHandedEnable : MonoBehaviour
{
	private Vector3 StartingPosition;

	private void Awake()
	{
		this.StartingPosition = base.transform.localPosition;
	}

	private void OnEnable()
	{
		if (Persistent.Instance.HandedMode == Motorcycle_Controller.ControlStyle.Left)
		{
			// Reflects x about 0.5, so 0.8 becomes 0.2 while y and z stay put.
			base.transform.localPosition = new Vector3(1f - this.StartingPosition.x, this.StartingPosition.y, this.StartingPosition.z);
		}
		else
		{
			base.transform.localPosition = this.StartingPosition;
		}
	}
}
