/*
 * Decides which offer buttons the menu shows each time its UI is enabled. All three buttons are
 * hidden first. The free-offer button appears while the first-time flag in PlayerPrefs is unset,
 * or once at least six hours have passed since the saved time. The character offer appears when
 * the "vc" balance is at least 100 and characters are available. Times are stored in PlayerPrefs
 * as underscore-separated local date fields and parsed back by GetTime.
 */
using UnityEngine;

public class IncentiveService : MonoBehaviour
{
    public static IncentiveService Instance;

    public GameObject watchAdButton;

    public GameObject freeOfferButton;
    public GameObject characterOfferButton;

    private const int MAX_HOURS_TO_SHOW_DAILY_OFFER = 6;

    static int MAX_FIRST_TIME_OFFER_COUNTER = 3;

    private static int CURRENT_OFFER_COUNTER;

    private const string DAILY_OFFER_TIME = "DAILY_OFFER_TIME";

    private const string FIRST_TIME_OFFER = "IS_BONUS_FIRST_TIME";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// The menu page hides only once this calls back; UI.Hide waits for it.
    /// </summary>
    void OnUIDisabling(System.Action<bool> isFinished)
    {
        isFinished(true);
    }

    void OnUIEnable()
    {
        CheckToShowOffer();
    }

    public void CheckToShowOffer()
    {
        watchAdButton.SetActive(false);
        freeOfferButton.SetActive(false);
        characterOfferButton.SetActive(false);

        if (IsToShowFirstTimeFreeOffer() || IsToShowDailyOffer())
        {
            freeOfferButton.SetActive(true);
        }

        if (Store.GetBalance("vc") >= 100 && PurchaseManager.Instance.IsCharactersAvailable())
        {
            characterOfferButton.SetActive(true);
        }
    }

    public void DeactiveAllButton()
    {
        watchAdButton.SetActive(false);
        // characterOfferButton is left in whatever state CheckToShowOffer set.
        freeOfferButton.SetActive(false);
    }

    private bool IsAlreadyDoneInFB(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    private bool IsToShowFirstTimeFreeOffer()
    {
        // GetInt returns 0 for a missing key, so the offer shows until SetFlagToFirstTimeOffer
        // stores 1.
        return PlayerPrefs.GetInt(FIRST_TIME_OFFER) == 0;
    }

    private bool IsToShowDailyOffer()
    {
        string savedTime = PlayerPrefs.GetString(DAILY_OFFER_TIME);
        if (savedTime == string.Empty)
        {
            // The first check only records the current time and returns false, so the six-hour
            // wait counts from that moment.
            SaveCurrentTime();
        }
        else
        {
            System.DateTime lastSavedTime = GetTime(savedTime);

            System.DateTime currentTime = System.DateTime.Now;

            // Compares local times, for example a save at hour 9 and a check at hour 15 on the
            // same day gives 6 hours and shows the offer.
            if ((currentTime - lastSavedTime).TotalHours >= MAX_HOURS_TO_SHOW_DAILY_OFFER)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsToShowVideoAdOffer()
    {
        return !Store.IsPurchased(".removead") && AdService.IsVideoAvailable();
    }

    private System.DateTime GetTime(string timeString)
    {
        string[] parts = timeString.Split('_');
        // Expects exactly six integer fields in the order SaveCurrentTime writes them: year,
        // month, day, hour, minute, second.
        return new System.DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]));
    }

    private void SetFlagToFB(string key)
    {
        PlayerPrefs.SetInt(key, 1);
    }

    public static void SetFlagToFirstTimeOffer()
    {
        PlayerPrefs.SetInt(FIRST_TIME_OFFER, 1);
    }
    
    public static void SaveCurrentTime()
    {
        // Fields are not zero-padded, for example minute 5 is written as "5", which int.Parse
        // reads back correctly.
        string currentTime = System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second;

        PlayerPrefs.SetString(DAILY_OFFER_TIME, currentTime);
        
    }
    
}
