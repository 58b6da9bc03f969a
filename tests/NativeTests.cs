/*
 * Checks the Android calls made by NativeTools, read from the call log and creation list that
 * AndroidJavaObject keeps here. The toast must be built and shown from a runnable posted to the
 * activity's UI thread, and the date picker must open on the date last picked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NativeTests
{
	[Fact]
	public void ToastIsMadeAndShownOnTheUiThread()
	{
		// Cleared so that only the calls made by this doToast are compared; makeText receives 0 as
		// its duration.
		AndroidJavaObject.Log.Clear();
		NativeTools.doToast("Saved");
		Assert.Equal(new[] {
			"new com.unity3d.player.UnityPlayer",
			"new android.widget.Toast",
			"new java.lang.String(Saved)",
			"com.unity3d.player.UnityPlayer.currentActivity.runOnUiThread(UnityEngine.AndroidJavaRunnable)",
			"android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, java.lang.String(Saved), 0)",
			"android.widget.Toast.makeText.show()" }, AndroidJavaObject.Log);
	}

	// The picked date seeds the next dialog; Android counts months from 0, so 11 is December.
	[Fact]
	public void DatePickerReopensOnThePickedDate()
	{
		AndroidJavaObject.Created.Clear();
		NativeTools.getDate();
		AndroidJavaObject dialog = AndroidJavaObject.Created.Last();
		Assert.Equal("android.app.DatePickerDialog", dialog.ClassName);
		((AndroidJavaProxy)dialog.Args[1]).Invoke("onDateSet", null, 2021, 11, 31);
		NativeTools.getDate();
		Assert.Equal(new object[] { 2021, 11, 31 }, AndroidJavaObject.Created.Last().Args.Skip(2));
	}
}
