// Stand-ins for the ad and analytics services: Unity Ads (UnityEngine.Advertisements: supported,
// initialised, ready; Show answers Finished unless a test asks for another result), the AdMob interstitial
// and the GoogleMobileAds types src names (GoogleMobileAds.Api), and Unity Analytics (each event logged).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        /// <summary>What the next video answers; only a test sets another value.</summary>
        public static ShowResult result = ShowResult.Finished;
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId) { isInitialized = true; Engine.log("[unity ads] initialized"); }
        public static bool IsReady() => isInitialized;
        public static void Show(string placementId, ShowOptions options)
        {
            Engine.log($"[unity ads] video {placementId}: {result}");
            options.resultCallback(result);
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.log($"[analytics] {customEventName} " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    /// <summary>Loads at once; Show logs the ad and closes it.</summary>
    public class InterstitialAd
    {
        bool loaded;
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            Engine.log("[admob] interstitial shown: " + adUnitId);
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
