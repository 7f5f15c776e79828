// Stand-in for the Google Mobile Ads SDK's banner view: a load succeeds at once and is printed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>How many banners were requested.</summary>
        public static int Requested { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Requested++;
            Console.WriteLine("Banner ad (" + position + "): " + adUnitId);
        }
    }
}
