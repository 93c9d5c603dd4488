using UnityEngine;

/// <summary>
/// Offers the rate prompt once enough games have ended. The threshold is kept under
/// "rate_at_gameplay_key", which Notification raises when the player answers "later".
/// </summary>
public class RateApp
{
    private const string RATE_AT_GAMEPLAY_KEY = "rate_at_gameplay_key";
    private const string GAME_OVER_COUNT_KEY = "rate_game_over_count_key";
    private const string DO_NOT_SHOW_KEY = "rate_do_not_show_key";

    public static bool isNeedToShowRate;

    /// <summary>
    /// Counts this game over, and tells whether the count has reached the threshold.
    /// </summary>
    public static bool IsToOfferRateApp()
    {
        if (PlayerPrefs.GetInt(DO_NOT_SHOW_KEY) == 1)
        {
            return false;
        }

        if (!PlayerPrefs.HasKey(RATE_AT_GAMEPLAY_KEY))
        {
            PlayerPrefs.SetInt(RATE_AT_GAMEPLAY_KEY, CONSTRAIN.RATE_GAME_PLAY_COUNT);
        }

        int count = PlayerPrefs.GetInt(GAME_OVER_COUNT_KEY) + 1;
        PlayerPrefs.SetInt(GAME_OVER_COUNT_KEY, count);

        return count >= PlayerPrefs.GetInt(RATE_AT_GAMEPLAY_KEY);
    }

    public static void OfferRate()
    {
        isNeedToShowRate = true;
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.if_you_like_this_game)), Notification.TYPE.RATE);
    }

    /// <summary>
    /// Opens the game's store page, where the download link of the sharing texts leads.
    /// </summary>
    public static void Rate()
    {
        Application.OpenURL("https://download.example/game");
    }

    public static void DoNotShowRateOffer()
    {
        PlayerPrefs.SetInt(DO_NOT_SHOW_KEY, 1);
    }
}
