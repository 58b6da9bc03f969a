/*
 * Decides after a level whether to show the new-plane-unlocked button, based on stars passed and
 * the star requirements of planes 1 to 3 in the current game mode. Each plane's button is shown
 * once. The first showing writes a PlayerPrefs key, and later calls for that plane hide the
 * button.
 */
using UnityEngine;

public class LevelPassedWnd : MonoBehaviour 
{

	public static LevelPassedWnd Instance;
	public GameObject BtnNewPlaneInlockedObj;
	int currentStars;
	
	public void SetCurrentStars(int currentPassedAllStars) 
	{		
		// получить требования по самолетам и вывести
		
		int plainUnlockNeedStars_1;
		int plainUnlockNeedStars_2;
		int plainUnlockNeedStars_3;
		
		int currentMode  = GamemodeManager.Instance.CurrentGamemode;
		
		// Indices 1 to 3 must exist in the plane list for this mode; index 0 is not consulted.
		var onePlane = PlaneManager.Instance.PlaneData[currentMode].GetPlane;
		 plainUnlockNeedStars_1 = onePlane [1].ReqStars;
		 plainUnlockNeedStars_2 = onePlane [2].ReqStars;
		 plainUnlockNeedStars_3 = onePlane [3].ReqStars;
		
		Debug.Log("Plane need stars for unlock: \n plainUnlockNeedStars_1="+plainUnlockNeedStars_1 +"\n plainUnlockNeedStars_2 = "+plainUnlockNeedStars_2 +"\n plainUnlockNeedStars_3 = "+plainUnlockNeedStars_3);
		
		// вывести предупреждение о разблокировках самолетов 
		
		Debug.Log("currentPassedAllStars = " +currentPassedAllStars);
		
		// Toggle unlocked buton
		BtnNewPlaneInlockedObj.SetActive(false);
		
		// With needs 5, 10, 15 and 12 stars, only the plane 2 block runs; if requirements did not
		// rise, several blocks could run and the last one decides the button.
		if((currentPassedAllStars >=plainUnlockNeedStars_1) && (currentPassedAllStars < plainUnlockNeedStars_2))
		{
			Debug.Log("plane 1 unlocked");
			if (!IsPlaneNewShowed(1))
			{
				Debug.Log("Unlock 1 plane not showed  - show NOW");
				BtnNewPlaneInlockedObj.SetActive(true);
				SaveAlreadyShowedNewPlaneBtn(1);
			}
			else
			{

				BtnNewPlaneInlockedObj.SetActive(false);
				Debug.Log("Unlock 1 plane showed  - NOT show");
			}
					
		}
		if((currentPassedAllStars >=plainUnlockNeedStars_2) && (currentPassedAllStars < plainUnlockNeedStars_3))
		{
			Debug.Log("plane 2 unlocked");
			if (!IsPlaneNewShowed(2))
			{
				Debug.Log("Unlock 2 plane not showed  - show NOW");
				BtnNewPlaneInlockedObj.SetActive(true);
				SaveAlreadyShowedNewPlaneBtn(2);
			}
			else
			{
				
				BtnNewPlaneInlockedObj.SetActive(false);
				Debug.Log("Unlock 2 plane showed  - NOT show");
			}
						
		}
		if(currentPassedAllStars >=plainUnlockNeedStars_3)
		{
			Debug.Log("plane 3 unlocked");
			if (!IsPlaneNewShowed(3))
			{
				Debug.Log("Unlock 3 plane not showed  - show NOW");
				BtnNewPlaneInlockedObj.SetActive(true);
				SaveAlreadyShowedNewPlaneBtn(3);
				
			}
			else
			{
				BtnNewPlaneInlockedObj.SetActive(false);	
				Debug.Log("Unlock 3 plane showed  - NOT show");

			}
				
		}
		
	}
	
	bool IsPlaneNewShowed(int planeIdex)
	{
		string pref = "PopShowed_"+planeIdex;
		// Only the key's presence counts; the stored value is never read.
		if (PlayerPrefs.HasKey(pref))
		{
			return true;
		}
		return false;
	}
	
	void SaveAlreadyShowedNewPlaneBtn(int index)
	{
		Debug.Log("SaveAlreadyShowedNewPlaneBtn :"+index);
		// Uses the same key pattern as IsPlaneNewShowed, so the two must change together.
		string pref = "PopShowed_"+index;
		
		PlayerPrefs.SetString(pref,":)");
	}
	
	
	void OnEnable () 
	{

	}
	
	void Awake()
	{
		Instance = this;
	}
}
