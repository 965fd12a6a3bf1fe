// Stand-ins for the ad services, not the services: Google Mobile Ads (GoogleMobileAds.Api), whose
// banner keeps shown or hidden, and Unity Ads (UnityEngine.Advertisements), whose rewarded ad is
// ready (a test may set it not) and reports Finished. Each logs what it does.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob stand-in: initialized");
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly AdPosition position;
        public bool shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request) => Show();

        public void Show()
        {
            shown = true;
            Debug.Log("AdMob stand-in: banner shown at " + position);
        }

        public void Hide()
        {
            shown = false;
            Debug.Log("AdMob stand-in: banner hidden");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads stand-in: " + placementId + " watched to the end");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
