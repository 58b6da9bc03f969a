using UnityEngine;

/// <summary>
/// self is assigned in Start, so it is still null during other objects' Awake.
/// </summary>
public class LoopManager : MonoBehaviour {

    public static LoopManager self;

    public Material mat_loop_enabled;
    public Material mat_loop_disabled;


    void Start()
    {
        self = this;
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
