/*
 * Stretches any attached GUITexture to cover the full screen once, when the object starts.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour 
{
    void Start() 
    {
	    if (GetComponent<GUITexture>() != null)
        {
            GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
        }
    }
	
	void Update()
    {

    }
}
