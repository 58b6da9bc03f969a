using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	[Fact]
	public void BootCountsLoadsAndShowsIntroThenMainMenu()
	{
		Start();
		Assert.Equal(new[] { "LoadingIntro", "MainMenu" }, GoogleAnalytics.Instance.Screens);
		Assert.True(NGUI_ScreenManager.Instance.IsNowMainMenu());
		Assert.Equal(1, PlayerPrefs.GetInt("numLoads"));
		Assert.False(NGUI_ScreenManager.Instance.StatsBar.activeSelf);
		Assert.True(NGUI_ScreenManager.Instance.BottomAd.activeSelf);
	}
}
