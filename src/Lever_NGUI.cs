/*
 * Keeps the first Lever_NGUI in the scene as Instance and can show or hide its object.
 */
using UnityEngine;

public class Lever_NGUI : MonoBehaviour 
{
	public static Lever_NGUI Instance;
	
	public UIScrollBar LeverUIScroll;

	bool isEnabled = true;
	
	// Use this for initialization
	void Awake()
	{
		if(Instance == null)
		Instance = this;
	}
	
	void SetLeverEnabled(bool Enable)
	{
		isEnabled = Enable;
		gameObject.SetActive(Enable);
	}
}
