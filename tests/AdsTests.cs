/*
 * Checks the game's ads against the local ad server and the recorded AdMob calls: the pre-close
 * banner feed, the in-app banner with its click tracking, and when banners hide and interstitials
 * load. The served tests begin with StartServed and poll with Until, because WWW answers land on
 * other threads; Hit looks for a piece of a request among the server's logged hits.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class AdsTests : AdServerTest
{
	[Fact]
	public void PreCloseBannersComeFromTheFeedWithoutImageQueries()
	{
		StartServed();
		GameManager gm = GameManager.Instance;
		Until(() => gm.GetPreBannerTexture(3) != null);
		for (int i = 0; i < 4; i++)
			Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game" + i, gm.GetPreAdURL(i));
		// The default ID is slot 0, which gets its image as the others do.
		Assert.NotNull(gm.GetPreBannerTexture());
		Assert.NotNull(gm.GetPreBannerTexture(1));
		Assert.NotNull(gm.GetPreBannerTexture(2));
		Assert.True(Hit("/img/pre0.png") && Hit("/img/pre1.png") && Hit("/img/pre3.png"));
		// No logged request contains ".png?", so every banner image was fetched by its plain path.
		Assert.False(Hit(".png?"));
	}

	[Fact]
	public void IasBannerShowsServedImageAndItsClickOpensTheLinkAndIsCounted()
	{
		StartServed();
		IAS_Handler banner = NGUI_ScreenManager.Instance.BottomAd.GetComponentInChildren<IAS_Handler>();
		UITexture texture = banner.GetComponent<UITexture>();
		Until(() => texture.mainTexture != null);
		Assert.Same(IAS_Manager.Instance.GetAdTexture(0, false), texture.mainTexture);
		Assert.True(Hit("/img/main0.png"));

		Host.Tap(banner);
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.main0" }, Application.OpenedURLs);
		// The click event is matched in its escaped form: spaces become %20 and the parentheses
		// %28 and %29.
		Until(() => Hit("&ec=IAS%20Clicks&ea=com.example.flightgame%20%28main%29&ev=0&el=com.example.main0&"));

		Host.Tap(Scene.Add<OpenRealGameURL>(Scene.UI, "Real Game"));
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.flightgame", Application.OpenedURLs.Last());
	}

	[Fact]
	public void LevelChoiceHidesBannerAndEveryThirdRestartRequestsAnInterstitial()
	{
		Start();
		AdMob_Manager.Instance.Calls.Clear();
		EnterLevel();
		// Entering a level hides the banner twice, loads one interstitial and then cancels it, in
		// exactly this order.
		Assert.Equal(new[] { "HideBanner(False)", "LoadInterstitial(True)", "HideBanner(False)", "CancelInterstitial()" }, AdMob_Manager.Instance.Calls);
		for (int restart = 1; restart <= 6; restart++)
		{
			AdMob_Manager.Instance.Calls.Clear();
			Scene.Tap(BT.IngamePause);
			Scene.Tap(BT.RestartLevel);
			Host.Frames(5);
			// Only restarts 3 and 6 load an interstitial, since only there restart % 3 == 0.
			Assert.Equal(restart % 3 == 0, AdMob_Manager.Instance.Calls.Contains("LoadInterstitial(True)"));
		}
	}
}
