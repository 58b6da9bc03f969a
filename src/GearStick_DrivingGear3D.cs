/*
 * Drives a 3D gear lever on the cockpit UI and reports its end state to Cockpit_PlaneScript. A
 * click flips the lever between its ends and a drag slides it; both act only while the plane is on
 * the ground, and releasing a drag snaps it to the nearer end. SetPosition clamps the offset to
 * 0..MoveDistance and keeps CurPos, PercentMovement and the lever transform in step.
 */
using UnityEngine;

public class GearStick_DrivingGear3D : MonoBehaviour {
	
	public static GearStick_DrivingGear3D Instance;
	public Camera UI3DCamera;
	public GameObject LeverObject;
	
	private bool IsControlLocked;
	
	public float MoveDistance = 0.15f;
	private Vector2 CurPos = Vector2.zero;
	
	public Vector2 PercentMovement = Vector2.zero;
	private Vector2 DefaultPercent = Vector2.zero;
	
	void Awake() {
		if(!Instance) {
			Instance = this;
		} else {
			Debug.LogWarning("GearStick_DrivingGear3D has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}
		
		DefaultPercent = PercentMovement;
		ResetPosition();
	}
	
	void NotifyGearChange() {
		// PercentMovement.x of 1 or more passes false; anything less passes true.
		Cockpit_PlaneScript.Instance.ChangeDrivingGearState(PercentMovement.x >= 1.0 ? false : true);
	}
	
	void OnPress(bool state) {
		if(Cockpit_PlaneScript.Instance.onGround)
			return;
		
		if(state) {
			
		}
	}
	
	void OnClick() {
		if(Cockpit_PlaneScript.Instance.onGround == false)
			return;
		
		// A click goes to 0 from full travel and to full travel from anywhere else, given as a
		// percentage.
		SetPosition(new Vector2(PercentMovement.x == 1.0 ? 0f : 1.0f, 0f), true);
		NotifyGearChange();
	}
	
	void OnDrag(Vector2 Movement) {
		if(Cockpit_PlaneScript.Instance.onGround == false)
			return;
		
		Vector3 start_transform = UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.max.x, 0, 0));
		Vector3 end_transform 	= UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.min.x, 0, 0));
		
		// The collider's width in screen pixels maps to MoveDistance: with 0.15 over 150 pixels, a
		// 30-pixel drag moves 0.03.
		CurPos += new Vector2(Movement.x * (MoveDistance / (start_transform.x-end_transform.x)), 0);
		
		SetPosition(CurPos);
	}
	
	void OnDragEnd() {
		if(Cockpit_PlaneScript.Instance.onGround == false)
			return;
		
		// Snaps to the nearer end: with MoveDistance 0.15, 0.075 or more goes to full travel.
		if(CurPos.x >= (MoveDistance / 2f)) {
			CurPos = new Vector2(MoveDistance, 0);
			SetPosition(CurPos);
		} else {
			CurPos = Vector2.zero;
			SetPosition(CurPos);
		}
		
		NotifyGearChange();
	}
	
	public void ResetPosition() {
		// DefaultPercent holds the authored PercentMovement, so it goes in as a percentage.
		CurPos = DefaultPercent;
		SetPosition(CurPos, true);
	}
	
	public void SetPosition(Vector2 Position, bool IsPercentage = false) {
		if(IsPercentage) {
			// A percentage of 0.5 with MoveDistance 0.15 becomes 0.075.
			Position = new Vector2(Position.x * MoveDistance, 0);
		}
		
		// The position is clamped to 0 to MoveDistance and kept as CurPos, so PercentMovement always
		// stays between 0 and 1 and a drag starts from where the lever is.
		Position = new Vector2(Mathf.Clamp(Position.x, 0f, MoveDistance), 0f);
		CurPos = Position;
		PercentMovement = new Vector2(Position.x / MoveDistance, 0f);
		
		// Negated, so a larger offset moves the lever toward local -x.
		LeverObject.transform.localPosition = new Vector3(-Position.x, 0f, 0f);
	}
}
