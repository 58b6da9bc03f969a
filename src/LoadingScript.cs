/*
 * Counts launches in PlayerPrefs under "numLoads", then loads scene index 1 asynchronously through
 * a coroutine.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour 
{
	void Start () 
	{
	    var numLoads = PlayerPrefs.GetInt("numLoads", 0);
	    numLoads++;
	    PlayerPrefs.SetInt("numLoads", numLoads);
	    StartCoroutine(LoadMainGame());
	}
	
	System.Collections.IEnumerator LoadMainGame() 
	{
		var LoadAsync = Application.LoadLevelAsync(1);
        yield return LoadAsync;
	}
}
