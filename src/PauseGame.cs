/*
 * Keeps a paused flag that FixedUpdate turns into time scale and sound muting. Losing focus sets
 * the flag, while Escape sets it only for a live player; in both cases the pause overlay is shown
 * if the player is alive. Escape while paused, or on level selection or the main menu, shows the
 * close prompt.
 */
using UnityEngine;


public class PauseGame : MonoBehaviour {

	public static PauseGame Instance;

	bool isNowPaused;


	void OnApplicationFocus(bool focusStatus) 
	{
		Debug.Log("OnApplicationFocus = " +focusStatus);
		
		if (focusStatus)
		{
			
		}
		else
		{
			//pause game
			PauseDo();
			
			
			//show pause window if player alive
			if(Motorcycle_Controller.Instance && Motorcycle_Controller.Instance.isPlayerLive)
			{
				NGUI_ScreenManager.Instance.AddOverlayScreen("IngamePause");
			}
			
		}
		
	}

	/// <summary>
	/// When not yet paused, a living player gets the pause overlay; a press while already paused
	/// adds the close prompt.
	/// </summary>
	void UpdateAndroidBackButton () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			//pause
			if(isNowPaused != true)
			{
				if  (Motorcycle_Controller.Instance &&  Motorcycle_Controller.Instance.isPlayerLive)
				{
					NGUI_ScreenManager.Instance.AddOverlayScreen("IngamePause");
					PauseDo();
				}
				
				
			}
			
			//pre close
			else if(isNowPaused == true)
			{
				NGUI_ScreenManager.Instance.AddOverlayScreen("Preclose");
				
			}

			// Checked after the branches above, so one press can add both overlays.
			if (NGUI_ScreenManager.Instance.IsNowLevelSelection() || NGUI_ScreenManager.Instance.IsNowMainMenu())
			{
				NGUI_ScreenManager.Instance.AddOverlayScreen("Preclose");
			}
			

		}	
		
		
	}
	
	
	public void PauseDo()
	{
		Debug.Log("PauseDo");
		
		
		// During the brief screen the flag stays unchanged, so losing focus there does not pause.
		if (NGUI_ScreenManager.Instance.IsNowBrief())
		{
			Debug.Log("PauseDo : now brief and IGNORE");
			return;
		}
	
		isNowPaused = true;

	}
	public void UnPause()
	{
		Debug.Log("UnPause");
		isNowPaused = false;
		
		// Needed here because FixedUpdate is not called while timeScale is 0, so it could not
		// restore the scale itself.
		Time.timeScale = 1;
	}
	



	void Awake()
	{
		Instance = this;
		Application.runInBackground = true;
	}
	
	void Start () 
	{
		isNowPaused = false;
	}
	


	void FixedUpdate () 
	{
		
		if (isNowPaused)
		{
			Time.timeScale = 0;
			SoundHandler.StopAllSounds();
			SoundHandler.MuteLoopingSounds(true);
		}
		else
		{
			Time.timeScale = 1;
			SoundHandler.MuteLoopingSounds(false);
			isNowPaused = false; 
		}
	}
	
	void Update () 
	{		
		
		UpdateAndroidBackButton ();
			
	}
	
	
}
