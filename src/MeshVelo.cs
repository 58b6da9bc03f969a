using UnityEngine;

/// <summary>
/// Turns this transform about z like a speedometer needle, from the motorcycle's forward speed and
/// engine percent, with a maximum angle chosen by the speed-meter index.
/// </summary>
public class MeshVelo : MonoBehaviour {
	public static MeshVelo Instance;

	/// <summary>
	/// Indexes 0 to 3 give 360 to 680; any other value keeps the previous maximum.
	/// </summary>
	public void SetSpeedFakeKoeficent(int indexPlane)
	{
		if(indexPlane == 0)
		{
			angleLerpMax = 360f;
		}
		if(indexPlane == 1)
		{
			angleLerpMax = 480f;
		}
		if(indexPlane == 2)
		{
			angleLerpMax = 580f;
		}
		if(indexPlane == 3)
		{
			angleLerpMax = 680f;
		}


	}

	private float angleLerpMax=360f;
	void Update () {
		if(Motorcycle_Controller.Instance)
		{
			int packIndex = Motorcycle_Controller.Instance.GetSpeedMeterFakeMaxIndex();
			SetSpeedFakeKoeficent(packIndex);
		}

		if(!GamemodeManager.Instance.IsPlaying || GamemodeManager.Instance.IsLoading)
		{
			return;
		}

		float movementSpeed = Motorcycle_Controller.Instance.forwardSpeed / 19.5f;
		float engineSpeed = Motorcycle_Controller.Instance.enginePercent;
		float cachedMinAngle = 215f;

		// At zero speed the target is 215; with maximum 360 it clamps once speed times engine
		// times 360 reaches 145.
		float targetRotation = Mathf.Clamp(movementSpeed * engineSpeed * angleLerpMax + cachedMinAngle, 0f, angleLerpMax);

		// Lerping by deltaTime eases the needle toward the target instead of snapping.
		transform.localEulerAngles = new Vector3(0,0, Mathf.LerpAngle(transform.localEulerAngles.z, -targetRotation, Time.deltaTime));
	}
}
