// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), an ad service: no network and no ads; each
// call writes one line saying what it did. LoadAd makes an interstitial loaded and Show uses it up.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("ads: initialized " + appId);
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly string id;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            id = adUnitId;
        }

        public void LoadAd(AdRequest request) => Console.WriteLine("ads: banner " + id + " loaded");
        public void Hide() => Console.WriteLine("ads: banner " + id + " hidden");
        public void Destroy() => Console.WriteLine("ads: banner " + id + " destroyed");
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            id = adUnitId;
        }

        public bool IsLoaded() => loaded;
        public void Destroy() => Console.WriteLine("ads: interstitial " + id + " destroyed");

        /// <summary>
        /// The ad counts as loaded at once, so IsLoaded is true straight after this call. The
        /// Google Mobile Ads SDK loads over the network and may fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("ads: interstitial " + id + " loaded");
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("ads: interstitial " + id + " shown");
        }
    }
}
