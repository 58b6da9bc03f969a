/*
 * Publishes the latest instance as StartPoint.self and hides its mesh renderer on Start.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {

	public static StartPoint self = null;

	// Use this for initialization
	void Awake () 
	{
		self = this;
	}
	
	void Start()
	{
		self = this;
		if (GetComponent<MeshRenderer>()!=null)
		{
			GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
