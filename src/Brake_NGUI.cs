/*
 * Sets ControlManager's brake flag from this button's press state, and shows or hides the button.
 * Hiding waits timeToHide seconds (2 by default) in a coroutine.
 */
using System.Collections;
using UnityEngine;

public class Brake_NGUI : MonoBehaviour
{
	public static Brake_NGUI Instance;
    private float timeToHide = 2f;
	private void Awake()
	{
		Brake_NGUI.Instance = this;
	}

	private void OnPress(bool IsDown)
	{
		ControlManager.Instance.IsBrakeActive = IsDown;
	}

	public void HideBrake()
	{
		this.HideBrakeDelayed();
	}

	private void HideBrakeDelayed()
	{
        // If the object is already inactive, no coroutine is started.
        if (!gameObject.activeSelf)
            return;

        StartCoroutine(Hide());
	}

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(this.timeToHide);
        this.gameObject.SetActive(false);
    }

	public void ShowBrake()
	{
        // Cancels any pending delayed hide, so calling Hide and then Show quickly leaves the
        // button visible.
        StopAllCoroutines();
		gameObject.SetActive(true);
        gameObject.GetComponent<UISprite>().enabled = true;
	}
}
