/*
 * On the first contact from a layer-8 collider, shows the localized "slowDown" tutorial for four
 * seconds, then destroys this trigger object.
 */
using System;
using UnityEngine;

public class SendToast : MonoBehaviour
{
	public string localizationName;

	private void OnTriggerEnter(Collider CollisionObj)
	{
		if (CollisionObj.gameObject.layer == 8)
		{
			TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("slowDown"), 99, 0, 4f);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
