using UnityEngine;

/// <summary>
/// Instance holds the most recently awakened goal.
/// </summary>
public class LevelGoal : MonoBehaviour {
	
	//Unity Connections
	
	public static LevelGoal Instance;
	
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
	}
}
