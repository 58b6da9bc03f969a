/*
 * A clickable wiper switch that cycles between two modes, turns its dial to match, and passes that
 * mode's speed and interval to WindscreenWiperManager.
 */
using UnityEngine;

public class SetWindscreenWipers : MonoBehaviour
{
	public static SetWindscreenWipers Instance;
	public GameObject WiperDial;
	private int CurMode;

	private void Awake()
	{
		SetWindscreenWipers.Instance = this;
	}

	private void OnClick()
	{
		// Alternates 0, 1, 0 and so on.
		this.CurMode = ((this.CurMode >= 1) ? 0 : (this.CurMode + 1));
		SoundHandler.playClip(SoundHandler.self.clip_switch, true, false, 1f);
		// Passing -1 keeps CurMode. Other callers may pass 0 or more to force a mode, which turns
		// only the dial and leaves the wiper speed unchanged.
		this.UpdateKnobPos(-1);
		this.UpdateWiperSpeed();
	}

	public void UpdateKnobPos(int ForceSetMode = -1)
	{
		if (ForceSetMode >= 0)
		{
			this.CurMode = ForceSetMode;
		}
		// Each mode step turns the dial 90 degrees about z.
		this.WiperDial.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, this.CurMode * 90f));
	}

	private void UpdateWiperSpeed()
	{
		float rotationSpeed = 0f;
		float interval = 0f;
		// Both modes use rotation speed 1.5 and differ only in interval, 0 or 3.
		switch (this.CurMode)
		{
		case 0:
			rotationSpeed = 1.5f;
			interval = 0f;
			break;
		case 1:
			rotationSpeed = 1.5f;
			interval = 3f;
			break;
		}
		WindscreenWiperManager.Instance.SetWiperSpeed(rotationSpeed, interval);
	}
}
