/*
 * A cockpit switch that toggles on press and lets SwitchManager approve each change before
 * updating its state and tilt.
 */
using UnityEngine;

public class SwitchHandler : MonoBehaviour {

    public bool IsFlicked = false;
    public bool SwitchChild;
	public string SwitchName;
	
	// Use this for initialization
	void Start () {        
        // The starting state is applied as non-manual, so the manager plays no click.
        SetSwitch(IsFlicked,false);
	}
	
    void OnPress(bool PressDown)
    {
        if (PressDown)
        {
            SetSwitch(!IsFlicked);
        }
    }
	
	public void SetSwitch(bool State, bool IsManual=true){
		if(SwitchManager.Instance==null){
			Debug.Log("The switch manager isn't ready?!?");
			return;
		}
		if(SwitchManager.Instance.NotifySwitchChange(SwitchName,State,IsManual)){
			IsFlicked = State;
            // On tilts to -10 degrees about local Y, off to 20; with SwitchChild the first child
            // turns instead.
            Quaternion TargetRotation = Quaternion.Euler(new Vector3(0f, IsFlicked ? -10f : 20f, 0f));
            if (!SwitchChild)
            {
                transform.localRotation = TargetRotation;
            }
            else
            {
                transform.GetChild(0).localRotation = TargetRotation;
            }
		}
	}
}
