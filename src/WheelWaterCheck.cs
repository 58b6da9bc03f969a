/*
 * Reports a crash when a Water-layer trigger collider is entered.
 */
using UnityEngine;

public class WheelWaterCheck : MonoBehaviour {
	
	void OnTriggerEnter(Collider Obj)
	{
		if (Obj.gameObject.layer == LayerMask.NameToLayer("Water")) {
			BodyTrigger.Instance.doCrash(0, Obj.gameObject);
		}
	}
}
