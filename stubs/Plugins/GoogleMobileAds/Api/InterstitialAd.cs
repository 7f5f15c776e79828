// Stand-in for the Google Mobile Ads SDK's interstitial: a load succeeds at once; Show prints and
// counts the ad, then closes it.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>How many interstitials were shown.</summary>
        public static int Shown { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // raised only when a load fails, which here it never does
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Shown++;
            Console.WriteLine("Interstitial ad: " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
