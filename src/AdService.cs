using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Static front for the Google Mobile Ads and AppLovin SDKs. It decides when to show ads from play
/// time, games since the last ad and score.
/// </summary>
public class AdService : MonoBehaviour
{
    static AdService Instance;

    [SerializeField]
    private int firstAdThreshold;
        
    [SerializeField]
    private string androidBannerID = string.Empty,
                   iOSBannerID = string.Empty,
                   androidInterstitalID = string.Empty,
                   iOSInterstitalID = string.Empty,
                   androidVideoID = string.Empty,
                   iOSVideoID = string.Empty,
                   applovinID = string.Empty;

    [SerializeField]
    private int scoreThreshold = 10;

    [SerializeField]
    private int gameThreshold = 3;

    [SerializeField]
    private int minIntervalForEachAd = 30;

    [SerializeField]
    private int maxIntervalForEachAd = 30;

    [SerializeField]
    private float lastBestPercentage = 0.6f;

    // The ad objects and the pending video callback are static: Init runs once, and the copy of a
    // reloaded scene goes on with them.
    static BannerView bannerView;
    static InterstitialAd interstitialAd;
    static RewardBasedVideoAd rewardBasedVideoAd;
    static Action<bool> isVideoFinished;

    static bool isInterstitialAdEventSet;
    static bool isVideoAdEventSet;
    static bool isRewardEventFired;

    int lastGameCounter;

    float lastAdTimeCounter;

    /// <summary>
    /// Only the first instance is stored, until a scene reload destroys it and the new scene's copy
    /// takes its place.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Call this after Awake has set Instance. The event setup comes last because it subscribes to
    /// the ad objects that the fetches create.
    /// </summary>
    public static void Init()
    {
        Instance.InitBannerAd();
        Instance.InitAppLovinSDK();
        Instance.FetchVideoAd();
        Instance.FetchInterstitalAd();
        Instance.InitVideoAdEvents();
        Instance.InitInterstitalAdEvents();
    }

    private void InitBannerAd()
    {
        bannerView = new BannerView(GetBannerID(), GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
        ShowBannerAd();
    }

    private void InitAppLovinSDK()
    {
        AppLovin.SetSdkKey(applovinID);
        AppLovin.InitializeSdk();
    }
    
    private void FetchVideoAd()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), GetVideoID());

        // Each fetch loads one ad per network. The show methods try AppLovin first and fall back
        // to Google.
        AppLovin.LoadRewardedInterstitial();
    }

    private void FetchInterstitalAd()
    {
        // Each new interstitial needs its own close handler.
        interstitialAd = new InterstitialAd(GetInterstitialID());
        isInterstitialAdEventSet = false;
        InitInterstitalAdEvents();

        interstitialAd.LoadAd(new AdRequest.Builder().Build());
        AppLovin.PreloadInterstitial();
    }

    private void InitInterstitalAdEvents()
    {
        if (!isInterstitialAdEventSet)
        {
            interstitialAd.OnAdClosed += OnInterstitialAdClosed;
            isInterstitialAdEventSet = true;
        }
    }
    
    private void OnInterstitialAdClosed(object sender, EventArgs e)
    {
        // A shown Google interstitial cannot be shown again, so a new one is created and loaded.
        FetchInterstitalAd();
    }

    private void InitVideoAdEvents()
    {
        if (!isVideoAdEventSet)
        { 

            rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
            // Closing the Google video reports false. isRewardEventFired lets only the first of
            // reward or close reach the callback, so a close after the reward is ignored.
            rewardBasedVideoAd.OnAdClosed += OnVideoAdClosed;
            // AppLovin events reach onAppLovinEventReceived through this object's name, so
            // renaming the GameObject or that method cuts them off.
            AppLovin.SetUnityAdListener(gameObject.name);
            isVideoAdEventSet = true;
        }
    }

    /// <summary>
    /// The first matching branch wins. Every string is matched by substring except LOADINTERFAILED,
    /// which must match exactly.
    /// </summary>
    private void onAppLovinEventReceived(string events)
    {
        if (events.Contains("DISPLAYED"))
        {
            //Ad Shown Successfully
        }
        else
        if (events.Contains("HIDDENINTER"))
        {
            FetchInterstitalAd();//Ad Closed
        }
        else
        if (events == "LOADINTERFAILED")
        {
            //Ad Not Viewed
        }
        else
        if (events.Contains("REWARDREJECTED"))
        {
            VideoFinished(false);
        }
        else
        if (events.Contains("USERCLOSEDEARLY "))
        {
            VideoFinished(false);
        }
        else
        if (events.Contains("REWARDAPPROVEDINFO"))
        {
            VideoFinished(true); //Video watched successfully; reward the player.
        }
        else
        if (events.Contains("LOADREWARDEDFAILED"))
        {
            //Ad Not Viewed

        }
        else
        if (events.Contains("HIDDENREWARDED"))
        {
             FetchVideoAd();
        }
    }

    private void OnAdRewarded(object sender, Reward e)
    {
         VideoFinished(true);
    }

    private void OnVideoAdClosed(object sender, EventArgs e)
    {
         VideoFinished(false);
    }
    
    /// <summary>
    /// Calls the stored callback at most once per ShowVideoAd, then preloads the next video.
    /// </summary>
    private void VideoFinished(bool isFinished)
    {
        if (!isRewardEventFired)
        {
            isRewardEventFired = true;
            if (isVideoFinished != null)
                isVideoFinished(isFinished);
            FetchVideoAd();
        }
    }

    string GetBannerID()
    {
#if UNITY_IOS
        return iOSBannerID;
#else
        return androidBannerID;
#endif
    }

    string GetInterstitialID()
    {
#if UNITY_IOS
        return iOSInterstitalID;
#else
        return androidInterstitalID;
#endif
    }

    string GetVideoID()
    {
#if UNITY_IOS
        return iOSVideoID;
#else
        return androidVideoID;
#endif
    }

    /// <summary>
    /// Once play time reaches firstAdThreshold seconds, the flag is saved in PlayerPrefs and the
    /// gate stays open in later sessions. A missing key reads as 0.
    /// </summary>
    bool IsFirstThresholdReached()
    {
        var isFirstThresholdReached = PlayerPrefs.GetInt("IsFirstThresholdReached");
        if (isFirstThresholdReached == 0)
        {
            if (lastAdTimeCounter >= firstAdThreshold)
            {
                PlayerPrefs.SetInt("IsFirstThresholdReached", 1);
                return true;
            }
        }
        return isFirstThresholdReached == 1;
    }

    public static void ShowBannerAd()
    {
            bannerView.Show();  
    }

    /// <summary>
    /// The counters are reset even if neither network has an ad ready.
    /// </summary>
    public static void ShowInterstitialAd()
    {
        Instance.DoReset();
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
        else
        {
            if (interstitialAd.IsLoaded())
            {
                interstitialAd.Show();
            }

        }
    }

    public static void ShowVideoAd(Action<bool> isVideoFinished = null)
    {
        Instance.DoReset();
        if (AppLovin.IsIncentInterstitialReady())
        {
            // The flag and callback are set only when a video will really show, so a pending
            // callback is otherwise kept.
            isRewardEventFired = false;
             AdService.isVideoFinished = isVideoFinished;
            AppLovin.ShowRewardedInterstitial(); 
        }
        else
        {
            if (rewardBasedVideoAd.IsLoaded())
            {
                isRewardEventFired = false;
                AdService.isVideoFinished = isVideoFinished;
                rewardBasedVideoAd.Show(); 
            }
        }
    }

    public static void HideBannerAd()
    {
         bannerView.Hide();
    }
    
    /// <summary>
    /// Each call counts one game. Example: with scoreThreshold 10 and lastBestPercentage 0.6, a
    /// best of 50 needs a score of at least 30, and a best of 10 needs at least 10.
    /// </summary>
    public static bool IsToOfferExpertRevivalAd(int score, int bestScore)
    {
        Instance.lastGameCounter++;
        return Instance.IsFirstThresholdReached() && IsVideoAvailable() &&
           ((score >= Instance.scoreThreshold && score >= bestScore * Instance.lastBestPercentage));
    }

    public static bool IsToOfferInterstitalAd()
    {
        // Reaching maxIntervalForEachAd returns true on its own. With both intervals at 30, game
        // count and the first threshold never hold back an interstitial.
        return (Instance.IsFirstThresholdReached() && Instance.lastGameCounter >= Instance.gameThreshold && Instance.lastAdTimeCounter >= Instance.minIntervalForEachAd) ||
                Instance.lastAdTimeCounter >= Instance.maxIntervalForEachAd;
    }

    public static bool IsToOfferPeriodicRevivalAd(int score)
    {
        // The max-interval branch ignores score, game count and video availability.
        return (Instance.IsFirstThresholdReached() && IsVideoAvailable() && score >= Instance.scoreThreshold && Instance.lastGameCounter >= Instance.gameThreshold && Instance.lastAdTimeCounter >= Instance.minIntervalForEachAd)
            || Instance.lastAdTimeCounter >= Instance.maxIntervalForEachAd;
    }

    public static bool IsVideoAvailable()
    {
        return (AppLovin.IsIncentInterstitialReady() || rewardBasedVideoAd.IsLoaded());
    }

    void Update()
    {
        // Only active play counts toward ad timing. Tutorial, pause and menus don't.
        if (GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause)
        {
            lastAdTimeCounter += Time.deltaTime;
        }
    }

    private void DoReset()
    {
        lastAdTimeCounter = 0f;
        lastGameCounter = 0;
    }
}
