using UnityEngine;

/// <summary>
/// Vertical throttle lever. PercentMovement.y runs from 0 to 1 across MoveDistance, and x is always
/// 0.
/// </summary>
public class Lever_3DNGUI : MonoBehaviour {
	
	//Unity Connections - Interactive Elements
	public static Lever_3DNGUI Instance;
	public GameObject LeverObject;
	public Camera UI3DCamera; //used to calculate where the mouse input is
	
	//Lock
    bool IsControlLocked = false;
	
	//Plane Control Access
	Cockpit_PlaneScript PlaneScript;

	//Controller Limitations
	public float MoveDistance = 0.15f; //how far the throttle can travel in all directions
	
	//Lever Pivot
	Vector2 CurPos = Vector2.zero; //testing on ngui default which is 0,0
	public Vector2 PercentMovement = Vector2.zero;
	
	/// <summary>
	/// Only the first instance is kept; later copies destroy their GameObject.
	/// Cockpit_PlaneScript.Instance must already be set, because it is cached here only once.
	/// </summary>
	void Awake()
	{
		//Norm
		if(Instance==null)
		Instance = this;
		else
		{
		Debug.LogWarning("Lever_3DNGUI has been used multiple times within the scene!", gameObject);
		Destroy(gameObject);
		}
		
		PlaneScript = Cockpit_PlaneScript.Instance;

		ResetPosition();
		
	}
	
	public void SetControlLock(bool State)
	{
		IsControlLocked = State;
	}
	
	void OnPress(bool State)
	{
		// Once the engine is started and the door is locked, presses show no hint. Otherwise the
		// ignition hint takes priority, and the door-lock hint shows only after the engine is
		// running.
		if(PlaneScript.EngineStarted && PlaneScript.isDoorLocked)
		return;
		
		if(State)
		{
			if(!PlaneScript.EngineStarted && !PlaneScript.isDoorLocked)
			{TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapIgnition"),0,2,3f);}
			else
			if(!PlaneScript.EngineStarted)
			{TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapIgnition"),0,2,3f);}
			else if(!PlaneScript.isDoorLocked)
			{
                TutorialManager.Instance.DisplayTutorial(FPLocalization.Instance.GetTS("tapDoorLock"), 1, 2, 3f);
			}
		}
	}
	
	void OnDrag(Vector2 Movement)
	{
		// Dragging works only with the engine running and the door locked.
		if(!PlaneScript.EngineStarted || !PlaneScript.isDoorLocked)
		return;

		// The collider's vertical span in screen pixels maps to MoveDistance+0.05 lever units.
		// With a 200 px span, a 20 px drag moves the lever 0.02.
		Vector3 TopLever = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.max.y, 0));
		Vector3 BottomLever = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.min.y, 0));
		
		CurPos += new Vector2(0, Movement.y * ((MoveDistance+.05f)  / (TopLever.y - BottomLever.y)));

		SetPosition(CurPos);
	}
	
	void OnDragEnd()
	{
		if(!PlaneScript.EngineStarted || !PlaneScript.isDoorLocked)
		return;
		
		// CurPos can run past 0..MoveDistance during a drag, since SetPosition clamps only the
		// displayed value. Snapping on release means overshoot does not have to be dragged back.
		if(CurPos.y >= MoveDistance)
		CurPos = new Vector2(0, MoveDistance);
		
		if(CurPos.y <= 0)
		CurPos = new Vector2(0, 0);
	}
	
	//Resets positions to default
	public void ResetPosition()
	{
			SetPosition(new Vector2(0, 0));
			CurPos = new Vector2(0, 0);
	}
	
	/// <summary>
	/// Sets the position in the Lever.
	/// </summary>
	/// <param name="Position">Position.</param>
	/// <param name="IsPercentage">If set to <c>true</c> the value stored in Position (y range 0 to 1).</param>
	public void SetPosition(Vector2 Position, bool IsPercentage = false)
	{
		if(IsPercentage)
		Position = new Vector2(0,Position.y * MoveDistance);
		
		Position = new Vector2(0,Mathf.Clamp(Position.y, 0, MoveDistance));
		
		PercentMovement = new Vector2(Position.x/MoveDistance,Position.y/MoveDistance);
		
		// Lever travel is applied along local z.
		LeverObject.transform.localPosition = new Vector3(0, 0, Position.y);
	}
}
