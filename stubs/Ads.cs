// Stand-in for the two ad SDKs, Google Mobile Ads and AppLovin: a plain ad network that loads when it has
// fill, shows (logged) and closes at once; rewarded videos report their reward. A test may turn fill off, or have the
// player close Google's video before its end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>Whether the network has an ad to give; a test may set it false.</summary>
        public static bool fill = true;

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = AdRequest.fill; }

        public void Show() { if (loaded) Debug.Log("[ads] banner shown"); }

        public void Hide() { Debug.Log("[ads] banner hidden"); }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = AdRequest.fill; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("[ads] interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        /// <summary>Whether the player closes the video before its end, with no reward; a test may set it.</summary>
        public static bool closedEarly;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = AdRequest.fill; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            Debug.Log("[ads] video shown");
            if (!closedEarly) OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

/// <summary>AppLovin reports to the listener object by name, through SendMessage("onAppLovinEventReceived", event).</summary>
public static class AppLovin
{
    /// <summary>Whether the network has an ad to give; a test may set it false.</summary>
    public static bool fill = true;

    static string listener;
    static bool interstitialLoaded, rewardedLoaded;

    public static void SetSdkKey(string key) { }

    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void PreloadInterstitial()
    {
        interstitialLoaded = fill;
        if (!fill) Send("LOADINTERFAILED");
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = fill;
        if (!fill) Send("LOADREWARDEDFAILED");
    }

    public static bool HasPreloadedInterstitial() { return interstitialLoaded; }

    public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

    public static void ShowInterstitial()
    {
        interstitialLoaded = false;
        Debug.Log("[ads] interstitial shown");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void ShowRewardedInterstitial()
    {
        rewardedLoaded = false;
        Debug.Log("[ads] video shown");
        Send("DISPLAYEDREWARDED");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    static void Send(string adEvent)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", adEvent);
    }
}
