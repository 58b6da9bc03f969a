/*
 * Lays out the on-screen mobile buttons by scaling a 1024 by 768 reference layout to the current
 * screen. Start publishes the static instance and runs refresh, which finds each button by name
 * and sets its GUITexture pixel inset. clearMe deactivates the whole control object through that
 * instance.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour
{
	public GameObject brake;
	public GameObject throttle;
	public GameObject left;
	public GameObject right;
	public GameObject undo;
	public GameObject jump;
	public GameObject exit;
	private float ratioUndoSize;
	private float ratioUndoYPos;
	private float ratioUndoXPos;
	private float ratioXsize;
	private float ratioYsize;
	private float ratioYsizeBrake;
	private float ratioYposBrake;
	private float ratioXposThrottle;
	private float ratioXposbrake;
	private float ratioSizeArrows;
	private float ratioYPosArrows;
	private float ratioXPosLeftArrow;
	private float ratioXPosRightArrow;
	private float ratioYPositionUpArrow;
	private float ratioXPositionUpArrow;
	private float ratioYPosThrottle;
	/// <summary>
	/// Reference pixels at 1024x768. X positions, button widths and arrow sizes scale by
	/// Screen.width/1024; y positions, button heights and the undo size scale by Screen.height/768.
	/// </summary>
	private const float standardWidthSizebrakeAndThrottle = 110f;
	private const float standardHeightSizeThrottle = 120f;
	private const float standardHeightSizebrake = 120f;
	private const float standardUndoSize = 95f;
	private const float standardUndoYPos = 670.9f;
	private const float standardUndoXPos = 908.6f;
	private const float standardUpArrowYPos = 150f;
	private const float standardUpArrowXPos = 90f;
	private const float standardxPosbrake = 878.6f;
	private const float standardxPosThrottle = 878.6f;
	private const float standardyPosbrake = 150f;
	private const float standardyPosThrottle = 20f;
	private const float standardSizeArrows = 120f;
	private const float standardxPosLeftArrows = 15f;
	private const float standardxPosRightArrows = 170f;
	private const float standardyPosArrows = 22f;
	public static mobileControlsCS self;

	private void Start()
	{
		mobileControlsCS.self = this;
		mobileControlsCS.self.refresh();
	}

	public static void clearMe()
	{
		if (mobileControlsCS.self != null)
		{
			mobileControlsCS.self.gameObject.SetActive(false);
		}
	}

	public void refresh()
	{
		// These lookups replace any inspector references. GameObject.Find skips inactive objects,
		// so a missing or inactive button leaves null, and the GetComponent call below then
		// throws.
		brake = GameObject.Find("brake");
		throttle = GameObject.Find("throttle");
		left = GameObject.Find("left");
		right = GameObject.Find("right");
		undo = GameObject.Find("undo");
		jump = GameObject.Find("jump");
		exit = GameObject.Find("esc");
		// At 2048x1536 the arrows are 240 square, and the left arrow sits at x 30, y 44.
		ratioSizeArrows = Screen.width * standardSizeArrows / 1024f;
		ratioYPosArrows = Screen.height * standardyPosArrows / 768f;
		ratioYposBrake = Screen.height * standardyPosbrake / 768f;
		ratioYPositionUpArrow = Screen.height * standardUpArrowYPos / 768f;
		ratioXPositionUpArrow = Screen.width * standardUpArrowXPos / 1024f;
		ratioYPosThrottle = Screen.height * standardyPosThrottle / 768f;
		ratioUndoSize = Screen.height * standardUndoSize / 768f;
		ratioXsize = Screen.width * standardWidthSizebrakeAndThrottle / 1024f;
		ratioYsize = Screen.height * standardHeightSizeThrottle / 768f;
		ratioYsizeBrake = Screen.height * standardHeightSizebrake / 768f;
		ratioXposThrottle = Screen.width * standardxPosThrottle / 1024f;
		ratioXposbrake = Screen.width * standardxPosbrake / 1024f;
		ratioXPosLeftArrow = Screen.width * standardxPosLeftArrows / 1024f;
		ratioXPosRightArrow = Screen.width * standardxPosRightArrows / 1024f;
		// Throttle and brake share the same x and the same size and are stacked at reference y 20
		// and 150.
		throttle.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposThrottle, ratioYPosThrottle, ratioXsize, ratioYsize);
		brake.GetComponent<GUITexture>().pixelInset = new Rect(ratioXposbrake, ratioYposBrake, ratioXsize, ratioYsize);
		// Jump sits at reference (90, 150) and uses the arrows' width-scaled size.
		jump.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPositionUpArrow, ratioYPositionUpArrow, ratioSizeArrows, ratioSizeArrows);
		left.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosLeftArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
		right.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPosRightArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
		ratioUndoYPos = Screen.height * standardUndoYPos / 768f;
		ratioUndoXPos = Screen.width * standardUndoXPos / 1024f;
		// The undo button is square with a height-scaled size, so on screens that are not 4:3 it
		// scales differently from the width-scaled arrows.
		undo.GetComponent<GUITexture>().pixelInset = new Rect(ratioUndoXPos, ratioUndoYPos, ratioUndoSize, ratioUndoSize);
		// Exit shares undo's y and size, but its x stays at 20 pixels at every resolution.
		exit.GetComponent<GUITexture>().pixelInset = new Rect(20f, ratioUndoYPos, ratioUndoSize, ratioUndoSize);
	}
}
