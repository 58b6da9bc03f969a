using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

// In-house ad banners: fetches the feed, loads one IASAdvert per active slot with an image and
// keeps the main and the backscreen banners apart (slot ids starting with "back" are backscreen ones).
public class IAS_Manager : MonoBehaviour
{
	const string feedUrl = "http://ads.example/ias/feed.json";
	public static IAS_Manager Instance;

	public string BundleID;
	public string AppVersion;

	public IAS_Analytics IAS_Log { get; private set; }
	public bool Main_IASReady { get; private set; }
	public bool Backscreen_IASReady { get; private set; }

	IAS_Grouping mainGroup = new IAS_Grouping();
	IAS_Grouping backscreenGroup = new IAS_Grouping();
	Dictionary<string, IASAdvert> adverts = new Dictionary<string, IASAdvert>();

	void Awake()
	{
		Instance = this;
		IAS_Log = new IAS_Analytics();
	}

	void Start()
	{
		ResetMainBanners();
		ResetBackscreenBanners();
	}

	public void ResetMainBanners()
	{
		Main_IASReady = false;
		StartCoroutine(FetchBanners(false));
	}

	public void ResetBackscreenBanners()
	{
		Backscreen_IASReady = false;
		StartCoroutine(FetchBanners(true));
	}

	IEnumerator FetchBanners(bool backscreen)
	{
		WWW wwwJSON = new WWW(feedUrl);
		yield return wwwJSON;

		AdList feed = new AdList();
		feed.slots = new List<AdStruct>();
		foreach (JSONNode node in JSON.Parse(wwwJSON.text)["slots"].AsArray)
		{
			AdStruct slot = new AdStruct();
			slot.slotid = (string) node["slotid"];
			slot.active = (string) node["active"] == "true";
			slot.adurl = (string) node["adurl"];
			slot.imgurl = (string) node["imgurl"];
			feed.slots.Add(slot);
		}
		wwwJSON.Dispose();

		// The previous adverts of this set make way for the new ones.
		IAS_Grouping group = backscreen ? backscreenGroup : mainGroup;
		foreach (string slotid in group.SlotIDs)
			Destroy(adverts[slotid]);
		group.SlotIDs = new List<string>();

		foreach (AdStruct slot in feed.slots)
		{
			// A slot whose image IASAdvert would not download is left out, so the set does not wait on it.
			if (!slot.active || string.IsNullOrEmpty(slot.slotid) || slot.slotid.StartsWith("back") != backscreen || slot.imgurl.IndexOf("http") < 0)
				continue;
			IASAdvert advert = gameObject.AddComponent<IASAdvert>();
			advert.init(slot);
			adverts[slot.slotid] = advert;
			group.SlotIDs.Add(slot.slotid);
		}

		// Ready once every advert of the set has finished downloading.
		for (int i = 0; i < group.SlotIDs.Count; ++i)
		{
			while (!adverts[group.SlotIDs[i]].finished())
				yield return null;
		}

		if (backscreen)
			Backscreen_IASReady = true;
		else
			Main_IASReady = true;
	}

	// The banner id is the last digit of the slot id, as in GameManager.
	IASAdvert GetAdvert(int bannerID, bool backscreen)
	{
		foreach (string slotid in (backscreen ? backscreenGroup : mainGroup).SlotIDs)
		{
			if (slotid[slotid.Length-1] - '0' == bannerID)
				return adverts[slotid];
		}
		return null;
	}

	public Texture GetAdTexture(int bannerID, bool backscreen)
	{
		IASAdvert advert = GetAdvert(bannerID, backscreen);
		return advert != null ? advert.getTexture() : null;
	}

	public string GetAdURL(int bannerID, bool backscreen)
	{
		IASAdvert advert = GetAdvert(bannerID, backscreen);
		return advert != null ? advert.getLinkURL() : string.Empty;
	}

	public void ProcessRequest(string url)
	{
		StartCoroutine(SendRequest(url));
	}

	IEnumerator SendRequest(string url)
	{
		WWW request = new WWW(url);
		yield return request;
		request.Dispose();
	}
}
