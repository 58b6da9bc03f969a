/*
 * Drives a 3D landing-gear lever that the player clicks or drags between two stops, 0 and
 * MoveDistance on the lever's local Y axis. A click, or the end of a drag, snaps the lever to a
 * stop and then reports to Cockpit_PlaneScript. Every move goes through SetPosition, which clamps
 * the value, stores it in CurPos and PercentMovement, and moves LeverObject. ClickCooldown counts
 * down in Update and blocks another click or drag end for 0.2 seconds.
 */
using UnityEngine;

public class GearStick_LandingGear3D : MonoBehaviour {

	public static GearStick_LandingGear3D Instance;

	public Camera UI3DCamera;
	public GameObject LeverObject;

	public float MoveDistance = 0.15f;

	private Vector2 CurPos = Vector2.zero;
	public Vector2 PercentMovement = Vector2.zero;

	private bool IsControlLocked = false;

	private float ClickCooldown;


	void Awake () {
		// Only the first instance becomes Instance; any later copy destroys its own GameObject.
		if (Instance != null) {
			Debug.LogWarning("GearStick_DrivingGear3D has been used multiple times within the scene!", gameObject);

			Destroy(gameObject);
		} else {
			Instance = this;
		}

		//Set starting position
		ResetPosition();
	}

	void NotifyGearChange(){
		// Passes false only when the lever is at the top stop (PercentMovement.y is 1 after
		// clamping); any lower position passes true.
		Cockpit_PlaneScript.Instance.ChangeLandingGearState(!(PercentMovement.y >= 1f));
	}

	void Update(){
		// ClickCooldown starts at 0, so this does nothing until a click sets it. It may dip
		// slightly below zero, which the checks treat as expired.
		if (ClickCooldown <= 0f) return;

		ClickCooldown -= Time.deltaTime;
	}

	void OnClick(){
		if (ClickCooldown > 0f) return;
		ClickCooldown = 0.2f;

		// Toggles between the stops as a percentage. Exactly 1 goes to 0; anything else, including
		// a mid-way value, goes to 1.
		SetPosition(new Vector2(0, (PercentMovement.y == 1f) ? 0f : 1f), true);
		NotifyGearChange ();
	}

	void OnDrag(Vector2 Movement){
		if (IsControlLocked) return;

		// Projects the collider's top and bottom heights to screen space so that drag pixels scale
		// to lever units. With a 100-pixel span and MoveDistance 0.15, a 20-pixel drag moves the
		// lever 0.03. SetPosition writes the clamped value back into CurPos, so dragging past a
		// stop does not build up overshoot.
		Vector3 TopMax = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.max.y, 0));
		Vector3 TopMin = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.min.y, 0));
		
		CurPos += new Vector2(0, Movement.y * (MoveDistance/(TopMax.y-TopMin.y)));
		SetPosition(CurPos);
	}

	void OnDragEnd(){
		if (IsControlLocked) return;

		if (ClickCooldown > 0f) return;
		ClickCooldown = 0.2f;

		// Snaps to the nearer stop. With MoveDistance 0.15, a release at 0.08 goes to the top and
		// one at 0.07 goes to the bottom.
		if (CurPos.y >= MoveDistance/2f)
		{
			CurPos = new Vector2(0, MoveDistance);
			SetPosition(CurPos);
		}else{
			CurPos = Vector2.zero;
			SetPosition(CurPos);
		}

		NotifyGearChange ();
	}

	public void ResetPosition(){
		CurPos = Vector2.zero;
		SetPosition(CurPos);
	}

  /// <summary>
  /// Position is in local units unless IsPercentage, where 0..1 maps to 0..MoveDistance. The result
  /// is always clamped to that range and kept as CurPos, where a drag goes on from.
  /// </summary>
  public void SetPosition(Vector2 Position, bool IsPercentage = false) {
		if (IsPercentage) Position = new Vector2(0, Position.y * MoveDistance);

		Position = new Vector2(0, Mathf.Clamp(Position.y, 0, MoveDistance));
		CurPos = Position;
		PercentMovement = new Vector2(Position.x/MoveDistance, Position.y/MoveDistance);

		LeverObject.transform.localPosition = new Vector3(0, Position.y, 0);
	}
}
