/*
 * At Awake, limits this label to one line for "ar", "ja" and "zn", and otherwise sets maxLineCount
 * to 0, which NGUI treats as no limit.
 */
using UnityEngine;

public class SingleLineIfLanguage : MonoBehaviour
{
	private UILabel SelfUILabel;

	private void Awake()
	{
		this.SelfUILabel = this.GetComponent<UILabel>();
		bool allowMultiLine;
		switch (FPLocalization.Instance.ISOLanguage)
		{
		case "ar":
		case "ja":
		case "zn":
			allowMultiLine = false;
			break;
		default:
			allowMultiLine = true;
			break;
		}
		this.SelfUILabel.maxLineCount = (allowMultiLine ? 0 : 1);
	}
}
