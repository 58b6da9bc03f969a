/*
 * Downloads a JSON list of pre-close banners once at startup and keeps up to four link URLs and
 * textures, indexed by the last digit of each slot id. Start publishes the static Instance and
 * launches the fetch coroutine. The getters return whatever is stored so far: string.Empty or null
 * before the data arrives, and the same values for out-of-range indices.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GameManager : MonoBehaviour
{

	const string preCloseUrl = "http://ads.example/ad/23.json";
	public static GameManager Instance;

	string[] preBannerURL = {string.Empty, string.Empty, string.Empty, string.Empty};
	string[] preBannerImageURL = {string.Empty, string.Empty, string.Empty, string.Empty};
	Texture[] preBannerTextures = new Texture[4];

	void Start ()
	{
		Instance = this;
		StartCoroutine("FetchPreCloseBannerData");

	}

	public static void instantiate ()
	{
		
	}


	public string GetPreAdURL(int bannerID=0)
	{
		if (bannerID> -1 && bannerID < preBannerURL.Length)
			return preBannerURL[bannerID];
		return string.Empty;
	}

	public Texture GetPreBannerTexture(int bannerID=0)
	{
		if (bannerID> -1 && bannerID < preBannerTextures.Length)
			return preBannerTextures[bannerID];
		return null;
	}

	IEnumerator FetchPreCloseBannerData()
	{
		WWW wwwJSON = new WWW(preCloseUrl);
		yield return wwwJSON;
		
		JSONNode rootNode = JSON.Parse(wwwJSON.text);
		// An id ending in "2" fills index 2; empty ids or ones ending in a non-digit are skipped,
		// and a repeated digit overwrites the earlier slot.
		foreach (JSONNode node in rootNode["slots"].AsArray)
		{
			string slotid = (string) node["slotid"];
			int bannerID;
			if (string.IsNullOrEmpty(slotid)
			    || !Int32.TryParse (new string(slotid[slotid.Length-1],1), out bannerID)
			    || bannerID < 0 || bannerID >= preBannerURL.Length)
				continue;
			preBannerURL[bannerID] = (string) node["adurl"];
			preBannerImageURL[bannerID] = (string) node["imgurl"];
			// Drops any query string so only the part before "?" is requested.
			int queryStart = preBannerImageURL[bannerID].IndexOf ("?");
			if (queryStart > -1)
				preBannerImageURL[bannerID] = preBannerImageURL[bannerID].Substring(0,queryStart);
		}

		wwwJSON.Dispose();

		// Images load one after another.
		for (int ii=0; ii < preBannerImageURL.Length; ++ii)
		{
			WWW wwwImage = new WWW(preBannerImageURL[ii]);
			yield return wwwImage;

			preBannerTextures[ii] = wwwImage.texture;
			wwwImage.Dispose();
		}


	}

}
