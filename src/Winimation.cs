/*
 * Slides the four side wing textures toward their recorded start X positions. Start records each
 * side's start X plus a shared Y and Z. Every frame, Update eases each wing a tenth of the way
 * toward its side's start X. When the static shouldReset flag is set, moveShitBack first shows the
 * enabled or disabled texture of each side from the static flags and places the wings at x 3 and
 * -3, so they slide back in. The middle wing is only enabled, never moved.
 */
using UnityEngine;
using AnimationOrTween;

public class Winimation : MonoBehaviour {


	public GUITexture win_wing_right_enabled;
	public GUITexture win_wing_left_enabled;
	public GUITexture win_wing_right_disabled;
	public GUITexture win_wing_left_disabled;
	public GUITexture win_wing_middle;
	
	private float wing_y;
	private float wing_z;
	private float wing_right_start_pos,wing_left_start_pos,wing_middle_start_pos;
	public static bool leftWing,rightWing;
	public static bool shouldReset=false;
	
	void moveShitBack()
	{
		win_wing_left_disabled.enabled=!leftWing;
		win_wing_left_enabled.enabled=leftWing;
		win_wing_right_disabled.enabled=!rightWing;
		win_wing_right_enabled.enabled=rightWing;
		win_wing_middle.enabled=true;
		win_wing_right_enabled.transform.position=new Vector3(3f,wing_y,wing_z);
		// The disabled copy follows the enabled one so each side moves as one.
		win_wing_right_disabled.transform.position=win_wing_right_enabled.transform.position;
		win_wing_left_enabled.transform.position=new Vector3(-3f,wing_y,wing_z);
		win_wing_left_disabled.transform.position=win_wing_left_enabled.transform.position;		
	}
	
	// Use this for initialization
	void Start () {
		
		wing_y = win_wing_left_enabled.transform.localPosition.y;
		wing_z = win_wing_left_enabled.transform.localPosition.z;
		wing_right_start_pos=win_wing_right_disabled.transform.localPosition.x;
		// Overwrites the Y and Z read from the left wing, so the right disabled wing's values are
		// used for all wings.
		wing_y=win_wing_right_disabled.transform.localPosition.y;
		wing_z=win_wing_right_disabled.transform.localPosition.z;
		wing_left_start_pos=win_wing_left_disabled.transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(shouldReset)
		{
			// Cleared first so that each request resets only once.
			shouldReset=false;
			moveShitBack();
		}
		tweenWing(win_wing_left_disabled,wing_left_start_pos);
		tweenWing(win_wing_left_enabled,wing_left_start_pos);
		tweenWing(win_wing_right_disabled,wing_right_start_pos);		
		tweenWing(win_wing_right_enabled,wing_right_start_pos);
	}
	
	private void tweenWing(GUITexture tex,float targPos)
	{
		float xPos=tex.transform.localPosition.x;
		// Moves a tenth of the remaining gap each frame, for example 3 toward 0 gives 2.7, then
		// 2.43, so the speed depends on frame rate and the target is approached but not reached
		// exactly.
		xPos+=(targPos-xPos)/10;
		tex.transform.localPosition=new Vector3(xPos,wing_y,wing_z);
	}
}
