using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The ads beside Game: an interstitial shown between games, requested again once closed, and the
/// bottom banner that the table leaves BANNER_HEIGHT for.
/// </summary>
public class GoogleMobileAdsScript : MonoBehaviour
{
	const string BANNER_ID = "YOUR_BANNER_AD_UNIT_ID";
	const string INTERSTITIAL_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	BannerView bannerView;
	InterstitialAd interstitial;

	public bool IsInterstitialLoaded
	{
		get { return interstitial != null && interstitial.IsLoaded(); }
	}

	public void InitAds(bool banner)
	{
		RequestInterstitial();
		if (banner)
		{
			bannerView = new BannerView(BANNER_ID, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
	}

	public void ShowInterstitial()
	{
		if (IsInterstitialLoaded)
			interstitial.Show();
	}

	void RequestInterstitial()
	{
		interstitial = new InterstitialAd(INTERSTITIAL_ID);
		interstitial.OnAdLoaded += (object sender, EventArgs args) => Debug.Log("Interstitial loaded");
		interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => Debug.Log("Interstitial failed to load: " + args.Message);
		// The next interstitial is requested as soon as this one is closed.
		interstitial.OnAdClosed += (object sender, EventArgs args) => RequestInterstitial();
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
}
