/*
 * On click, shows a popup with the localized Title and Message; an empty key gives an empty string
 * instead of a lookup.
 */
using UnityEngine;

public class ShowMessageNotifyOnClick : MonoBehaviour
{
	public string Title;
	public string Message;

	private void OnClick()
	{
		MessagePop.Instance.DisplayMessage((this.Title == string.Empty) ? string.Empty : FPLocalization.Instance.GetTS(this.Title), (this.Message == string.Empty) ? string.Empty : FPLocalization.Instance.GetTS(this.Message));
	}
}
