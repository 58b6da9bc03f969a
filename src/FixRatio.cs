using UnityEngine;

/// <summary>
/// Stretches local Y so the object keeps its starting Y/X ratio relative to the screen aspect; X is
/// left unchanged.
/// </summary>
public class FixRatio : MonoBehaviour
{
	float originalRatio;
	float originalX;
	float originalY;
	int frameCount;

	// Use this for initialization
	void Start ()
	{
		originalRatio = transform.localScale.y/transform.localScale.x;
		originalX = transform.localScale.x;
		originalY = transform.localScale.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// frameCount never increments, so this condition holds every frame.
		if(frameCount%5==0)
		{
		float currentRatio = (float)Screen.width/(float)Screen.height;
		// Example: start scale 2x1; on a 1920x1080 screen yScale = 1*1.78 ≈ 1.78.
		float yScale = originalY*currentRatio;
		transform.localScale = new Vector3(transform.localScale.x, yScale, transform.localScale.z);
		}
	}
}
