/*
 * Wraps two Android calls through Unity's Java bridge: a short toast and a date picker. Both fetch
 * the current activity from UnityPlayer and post their work with runOnUiThread, because Android
 * widgets must be built on the UI thread. The picker's answer comes back through the DateCallback
 * proxy into the shared static selectedDate, which also seeds the next dialog.
 */
using UnityEngine;
using System;

public class NativeTools : MonoBehaviour
{
	private static System.DateTime selectedDate = System.DateTime.Now;
	private class DateCallback : AndroidJavaProxy
	{
		public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") {}
		void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth) 
		{
			// Android months count from 0, so March arrives as 2 and becomes DateTime month 3;
			// getDate subtracts 1 going the other way.
			selectedDate = new System.DateTime(year, monthOfYear+1, dayOfMonth);
		}
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	public static void doToast(string inString)
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass toastie = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject stringie = new AndroidJavaObject("java.lang.String", inString);
		AndroidJavaRunnable jr = delegate
		{
			// The final 0 is Toast.LENGTH_SHORT.
			AndroidJavaObject toast = toastie.CallStatic<AndroidJavaObject>("makeText", activity, stringie, 0);
			toast.Call("show");
		};
		activity.Call("runOnUiThread", jr);
	}
	
	public static void getDate()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaRunnable jr = delegate
		{
			new AndroidJavaObject("android.app.DatePickerDialog", activity, new DateCallback(), selectedDate.Year, selectedDate.Month-1, selectedDate.Day).Call("show");
		};
		activity.Call("runOnUiThread", jr);
	}
}
