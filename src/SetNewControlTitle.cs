/*
 * Each time the object is enabled, sets this object's GUIText to the control title for the saved
 * "controls_2" value: -2 and -1 each have their own title, and other values use the default.
 */
using UnityEngine;

public class SetNewControlTitle : MonoBehaviour
{
	private void OnEnable()
	{
		string LocalizationString = string.Empty;
		switch (PlayerPrefs.GetInt("controls_2", 0))
		{
		case -2:
			LocalizationString = "controlTitleForce";
			break;
		case -1:
			LocalizationString = "controlTitleManual";
			break;
		default:
			LocalizationString = "controlTitle";
			break;
		}
		this.GetComponent<GUIText>().text = FPLocalization.Instance.GetTS(LocalizationString);
	}
}
