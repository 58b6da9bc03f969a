/*
 * Limits how far the assigned camera draws objects on the Default layer, applying
 * MinorObjectViewDistance at start and again whenever O is pressed.
 */
using UnityEngine;

public class SetCullRanges : MonoBehaviour
{
	public Camera SelfCamera;
	public int MinorObjectViewDistance = 200;

	private void Start()
	{
		this.SetCullRange(this.MinorObjectViewDistance);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.O))
		{
			this.SetCullRange(this.MinorObjectViewDistance);
		}
	}

	public void SetCullRange(int CullRangeAmount)
	{
		if (!this.SelfCamera)
		{
			Debug.Log("No camera set for SetCullRanges.cs!", base.gameObject);
			return;
		}
		// Unity treats a distance of 0 as the far clip plane, so every other layer keeps the
		// normal range.
		float[] distances = new float[32];
		distances[LayerMask.NameToLayer("Default")] = CullRangeAmount;
		this.SelfCamera.layerCullDistances = distances;
	}
}
