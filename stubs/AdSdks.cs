// Stand-ins for the three ad SDKs (Google Mobile Ads, Unity Ads, Chartboost): nothing is fetched
// from a network, and each show prints a line.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    /// <summary>Loaded after LoadAd; shows once per load; Destroy releases it.</summary>
    public class InterstitialAd
    {
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
                Engine.Print("AdMob interstitial shown");
            loaded = false;
        }

        public void Destroy() => loaded = false;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Ready once initialized.</summary>
    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show() => Engine.Print("Unity Ads video shown");
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    /// <summary>An interstitial is there after cacheInterstitial and shows once per caching.</summary>
    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location) => cached.Add(location);

        public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            if (cached.Remove(location))
                Engine.Print("Chartboost interstitial shown");
        }
    }
}
