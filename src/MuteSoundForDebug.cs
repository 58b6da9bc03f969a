using UnityEngine;

/// <summary>
/// Silences all audio for the whole app once Start runs, not only this object.
/// </summary>
public class MuteSoundForDebug : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AudioListener.volume = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
