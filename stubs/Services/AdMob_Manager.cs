// Stand-in for the AdMob plugin's AdMob_Manager: keeps the calls it gets, shows no ad.
using System.Collections.Generic;

public class AdMob_Manager
{
	public static AdMob_Manager Instance = new AdMob_Manager();

	// e.g. "LoadInterstitial(True)", "CancelInterstitial()", "HideBanner(False)", in call order.
	public List<string> Calls = new List<string>();
	public bool IntIsReady;

	public void LoadInterstitial(bool show)
	{
		Calls.Add("LoadInterstitial(" + show + ")");
	}

	public void CancelInterstitial()
	{
		Calls.Add("CancelInterstitial()");
	}

	public void HideBanner(bool hide)
	{
		Calls.Add("HideBanner(" + hide + ")");
	}
}
