/*
 * Shows an ad texture on this object's UITexture and opens the ad's link when clicked. For
 * bannerID, it reads from IAS_Manager's backscreen set when backscreen_ad is true and from the
 * main set otherwise. Until a texture is found it retries every frame from Update. Disabling the
 * object clears textureSet, so the texture is fetched again the next time the object is active.
 */
using UnityEngine;

public class IAS_Handler : MonoBehaviour {

	private bool textureSet = false;
	public int bannerID;
	public bool backscreen_ad = false;

	private float lastUpdate;
	private UITexture SelfUITex;

	void Awake(){
		SelfUITex = GetComponent<UITexture>();
	}

	// Use this for initialization
	void Start () {
		if (textureSet == false) {
			LoadTexture();
		}
	}

	// Update is called once per frame
	void Update () {
		if (textureSet == false) {
			LoadTexture();
		}
	}

	void OnDisable(){
		textureSet = false;
	}

	void LoadTexture(){
		// Returns without doing anything while the matching set is not ready; OnClick uses the
		// same check.
		if ((backscreen_ad && IAS_Manager.Instance.Backscreen_IASReady == false) || (backscreen_ad == false && IAS_Manager.Instance.Main_IASReady == false)) return;

		if (IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad) != null){
			SelfUITex.mainTexture = IAS_Manager.Instance.GetAdTexture(bannerID, backscreen_ad);
			lastUpdate = Time.time;
			textureSet = true;
		}
	}

	void OnClick(){
		if ((backscreen_ad && IAS_Manager.Instance.Backscreen_IASReady == false) || (backscreen_ad == false && IAS_Manager.Instance.Main_IASReady == false)) return;

		string targeturl = IAS_Manager.Instance.GetAdURL(bannerID, backscreen_ad);
		// The click is logged before the empty-URL check, so it is recorded even when no link
		// opens. The bundle ID and set name form the action, and the label is the URL with the
		// store prefix removed.
		IAS_Manager.Instance.IAS_Log.LogEvent(
			"IAS Clicks",
		  IAS_Manager.Instance.BundleID+" "+( (backscreen_ad) ? "(backscreen)" : "(main)"),
			targeturl.Replace("https://play.google.com/store/apps/details?id=", string.Empty)
		);

		if (targeturl != string.Empty){
			Application.OpenURL(targeturl);
		}
	}
}
