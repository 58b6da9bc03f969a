/*
 * Loads one advert's image for a slot. init copies the slot, image and link fields from an
 * AdStruct and, when the image URL contains "http", starts a download coroutine. The downloaded
 * data becomes a Texture2D in convert. That happens right after the download when convertOnDemand
 * is false, and otherwise on the first getTexture call.
 */
using UnityEngine;
using System.Collections;

public class IASAdvert : MonoBehaviour
{

	string slotName = "slot_unassigned";
	string imgurl = "img_unassigned";
	string linkurl = "link_unassigned";
	public WWW myLoader;
	public bool hasConverted = false;
	private bool mIsReady = false;
	public static bool convertOnDemand = true;
	public bool added;
	public Texture2D tempTex;

	static void quickDebug(string inString)
	{
	}

	IEnumerator DownloadStuff(){
		quickDebug("Slot " +slotName + " Attempting to download url - " + imgurl);
		myLoader = new WWW (imgurl);

		yield return myLoader;

		// Because convertOnDemand is static, this choice applies to every IASAdvert at once.
		if(convertOnDemand == true){
			//do nothing yet
		}else{
			convert ();
		}
		mIsReady = true;
	}

	bool isready()
	{
		return mIsReady;
	}

	public void init(AdStruct inStruct)
	{
		parseStruct(inStruct);

		if(imgurl.IndexOf("http")>-1){
			//url
			StartCoroutine("DownloadStuff");
		}
	}

	/// <summary>
	/// Reads loader progress directly, so it is false whenever no download was started.
	/// </summary>
	public bool doneLoading()
	{
		if(myLoader!=null)
		{
			if(myLoader.progress >= 1.0f)
				return true;
		}
		return false;
	}

	public void parseStruct(AdStruct inStruct)
	{
		slotName = inStruct.slotid;
		imgurl = inStruct.imgurl;
		linkurl = inStruct.adurl;
	}

	public bool finished()
	{
		return mIsReady;
	}



	public void convert()
	{
		if(!hasConverted){
			hasConverted = true;
			
			if (myLoader.texture != null)
			{
				
				tempTex = new Texture2D (myLoader.texture.width, myLoader.texture.height, TextureFormat.ARGB32, false);
				myLoader.LoadImageIntoTexture(tempTex);
				tempTex.Apply();
			}
			else
			{
				Debug.Log ("IASAdvert - Loader texture is null : "+slotName);
			}
		}
	}

	public Texture getTexture(){
		if(!hasConverted){
			convert();
		}
		return tempTex;
	}

	public string getSlotName(){
		return slotName;
	}

	public string getLinkURL(){
		return linkurl;
	}
}
