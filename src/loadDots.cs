/*
 * Animates loading dots on a GUIText, adding one every 0.2 seconds up to maxDots and then clearing
 * them.
 */
using UnityEngine;
using System.Collections;

public class loadDots : MonoBehaviour 
{
	
	private GUIText loadText;
	
	private int curDots;
	public int maxDots = 3;
	
	// Use this for initialization
	void Start () 
	{
		loadText = this.GetComponent<GUIText>();
		StartCoroutine(DotUpdate());
	}
	
	IEnumerator DotUpdate()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			
			//update the dot counter
			if(curDots < maxDots)
				curDots ++;
			else
				curDots = 0;
			
			// Strips every period in the text, not only trailing ones, before appending curDots of
			// them.
			loadText.text = loadText.text.Replace(".", string.Empty);
			for (int i=0; i< curDots;i++)
				loadText.text = loadText.text + ".";
		}
	}
}
