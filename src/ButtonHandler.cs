/*
 * Moves a cockpit button 0.01 along local −z while it is held, either the button itself or its
 * first child, and reports each state to ButtonManager by name.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour
{
	public string ButtonName;

	public bool SwitchChild;

	private Vector3 InitialPosition;
	private void Awake()
	{
		// The rest position is stored once here, so repeated presses always offset from it and
		// never add up.
		this.InitialPosition = (!this.SwitchChild) ? base.transform.localPosition : base.transform.GetChild(0).localPosition;
	}

	private void OnPress(bool IsDown)
	{
		this.SetButton(IsDown);
	}

	public void SetButton(bool State)
	{
		Vector3 v = this.InitialPosition + ((!State) ? Vector3.zero : new Vector3(0f, 0f, -0.01f));
		if (!this.SwitchChild)
		{
			base.transform.localPosition = v;
		}
		else
		{
			base.transform.GetChild(0).localPosition = v;
		}
		ButtonManager.Instance.NotifyButtonChange(this.ButtonName, State);
	}
}
