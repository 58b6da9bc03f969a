using UnityEngine;

/// <summary>
/// Marker component with no behaviour of its own.
/// </summary>
public class StartTrigger : MonoBehaviour {

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
