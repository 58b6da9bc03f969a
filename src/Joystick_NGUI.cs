using UnityEngine;

/// <summary>
/// Drag-driven on-screen stick. PercentMovement is the stick offset divided by MoveDistance.
/// </summary>
public class Joystick_NGUI : MonoBehaviour {
	
	public static Joystick_NGUI Instance;
	
	public GameObject JoystickObject;
	
	//SPRITE
	UISprite JoystickSprite;
	public float LerpSpeed = 10;
	public float MoveDistance = 50; //how far the joystick can travel in all directions
	
	//STICK MOVEMENT
	Vector2 CurPos = Vector2.zero; //testing on ngui default which is 0,0
	Vector2 CenterPoint = Vector2.zero;
	
	bool isEnabled =true;
	
	//FOR MISSIONS TO OVERRIDE SOMTIHMES
	public Vector2 OverridePullTowards {get;set;}
	public Vector2 PercentMovement {get; private set;}
	
	// Use this for initialization
	void OnEnable ()
	{
		Instance = this;
		
		JoystickSprite = JoystickObject.GetComponent<UISprite>();
		if(!JoystickSprite)
		Debug.LogWarning("Failed to find Joystick_NGUI UISprite!");
	}
	
	void OnDisable()
	{
		
	}
	
	public void SetJoystickEnabled(bool Enable)
	{
		isEnabled = Enable;
		JoystickSprite.enabled = Enable;
		JoystickObject.transform.parent.gameObject.SetActive(Enable);
		
	}
	
	void OnDrag(Vector2 Movement)
	{
		if(!isEnabled)
		return;
		
		if(JoystickButtonAlpha.Instance != null)
		JoystickButtonAlpha.Instance.JoystickTouched();
		
		// Drag deltas are scaled by the sprite size relative to 180x113, so a sprite of that size
		// moves one unit per dragged pixel.
		CurPos += new Vector2(Movement.x * (JoystickSprite.width/180f),Movement.y * (JoystickSprite.height/113f));
		
		SetPosition(CurPos);
	}
	
	void OnDragEnd()
	{
		if(!isEnabled)
		return;
		if(JoystickButtonAlpha.Instance != null)
		JoystickButtonAlpha.Instance.JoystickStopTouched();
		ResetPosition();
	}
	
	//Resets positions to default
	public void ResetPosition()
	{
			// A zero position normalizes to zero, so the clamp below leaves the stick centred.
			SetPosition(Vector2.zero);
			CurPos = Vector2.zero;
	}
	
	/// <summary>
	/// Sets the position in the NGUI joystick.
	/// </summary>
	/// <param name="Position">Position.</param>
	/// <param name="IsPercentage">If set to <c>true</c> the value stored in Position (x,y range -1 to 1).</param>
	public void SetPosition(Vector2 Position, bool IsPercentage = false)
	{
		if(IsPercentage)
		Position = new Vector2(Position.x * MoveDistance, Position.y * MoveDistance);
		
		//Override direction
		if(OverridePullTowards.x > 0)
		{
			Position = new Vector2(((Position.x/MoveDistance) <= 0)? 0 : Position.x, Position.y);
		}
		else
		if(OverridePullTowards.x < 0)
		{
			Position = new Vector2(((Position.x/MoveDistance) >= 0)? 0 : Position.x, Position.y);
		}
		
		if(OverridePullTowards.y > 0)
		{
			Position = new Vector2(Position.x, ((Position.y/MoveDistance) <= 0)? 0 : Position.y);
		}
		else
		if(OverridePullTowards.y < 0)
		{
			Position = new Vector2(Position.x, ((Position.y/MoveDistance) >= 0)? 0 : Position.y);
		}
		
		// Clamping each axis to the unit direction times MoveDistance keeps the stick on or inside
		// a circle. With MoveDistance 50, (60,80) becomes (30,40) and (100,0) becomes (50,0).
		Vector3 AimPos = (CenterPoint - Position).normalized;
		
		Vector2 NewPos = AimPos * MoveDistance;
		
		Position = new Vector2(Mathf.Clamp(Position.x, -Mathf.Abs(NewPos.x), Mathf.Abs(NewPos.x)), 
		                           Mathf.Clamp(Position.y, -Mathf.Abs(NewPos.y), Mathf.Abs(NewPos.y)));
		
		PercentMovement = new Vector2(Position.x/MoveDistance,Position.y/MoveDistance);
		
		// Tilts up to 20 degrees, opposite to the horizontal offset.
		JoystickSprite.transform.localEulerAngles = new Vector3(0,0, PercentMovement.x * -20);
		JoystickSprite.transform.localPosition = Position;
	}
}
