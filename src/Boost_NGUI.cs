/*
 * Turns a held on-screen button into a boost for the current vehicle. While the button is pressed,
 * engine percent is held at 2; after release it falls by one per second back toward 1. The boost
 * works only in game mode 0 or 4, when the matching Persistent flag is on. The current mode's
 * PlaneType picks the vehicle: 1 for the motorcycle controller and 2 for the cockpit plane. The
 * button starts hidden.
 */
using UnityEngine;

public class Boost_NGUI : MonoBehaviour
{
	public static Boost_NGUI Instance;

	private bool BtnDown;
	private void Awake()
	{
		Boost_NGUI.Instance = this;
		HideBoost();
	}

	private void OnPress(bool isDown)
	{
		this.BtnDown = isDown;
	}

	private void Update()
	{
		if (!((Persistent.Instance.BoostEnabledMode0 && GamemodeManager.Instance.CurrentGamemode == 0) || (Persistent.Instance.BoostEnabledMode4 && GamemodeManager.Instance.CurrentGamemode == 4)))
		{
			return;
		}
		if (this.BtnDown)
		{
			if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 1)
			{
				if (Motorcycle_Controller.Instance != null)
				{
					Motorcycle_Controller.Instance.enginePercent = 2f;
				}
			}
			else if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 2 && Cockpit_PlaneScript.Instance != null)
			{
				Cockpit_PlaneScript.Instance.enginePercent = 2f;
			}
		}
		else if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 1)
		{
			if (Motorcycle_Controller.Instance != null && Motorcycle_Controller.Instance.enginePercent > 1f)
			{
				// Falling from 2 takes about a second, and the last frame can leave it slightly
				// below 1, for example 1.01 − 0.016 = 0.994.
				Motorcycle_Controller.Instance.enginePercent -= Time.deltaTime;
			}
		}
		else if (GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].PlaneType == 2 && Cockpit_PlaneScript.Instance != null && Cockpit_PlaneScript.Instance.enginePercent > 1f)
		{
			Cockpit_PlaneScript.Instance.enginePercent -= Time.deltaTime;
		}
	}

	public void HideBoost()
	{
		gameObject.SetActive(false);
	}

	public void ShowBoost()
	{
		gameObject.SetActive(true);
	}
}
