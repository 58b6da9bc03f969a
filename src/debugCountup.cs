using UnityEngine;

/// <summary>
/// Does nothing in Start or Update.
/// </summary>
public class debugCountup : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

}
