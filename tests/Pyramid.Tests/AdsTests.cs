using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : Table
{
	[Fact]
	public void NewGameAndRestartShowAnAdAndTheBannerIsRequestedAtLaunch()
	{
		int banners = BannerView.Requested;
		Game game = Launch();
		Assert.Equal(banners + 1, BannerView.Requested);

		int shown = InterstitialAd.Shown;
		Tap("btn_03");
		Tap("NEW GAME");
		Player.Frames(3);
		Tap("btn_03");
		Tap("RESTART GAME");
		Player.Frames(3);
		Assert.Equal(shown + 2, InterstitialAd.Shown);

		int videos = Advertisement.shown;
		game.GetComponent<GoogleMobileAdsScript>().enabled = false;
		Tap("btn_03");
		Tap("NEW GAME");
		Assert.Equal(videos + 1, Advertisement.shown);
		Assert.Equal(shown + 2, InterstitialAd.Shown);
	}

	[Fact]
	public void ClosingAScreenShowsAnAdEveryFifthTime()
	{
		Launch();
		int shown = InterstitialAd.Shown;
		for (int i = 1; i <= 10; i++)
		{
			Tap("btn_02");
			Tap("bt_close");
			Assert.Equal(shown + i / 5, InterstitialAd.Shown);
		}
	}
}
