using UnityEngine;

/// <summary>
/// The gameplay page.
/// </summary>
public class UIGamePlay : MonoBehaviour
{
    public static UIGamePlay Instance;

    private const string TUTORIAL_KEY = "TUTORIAL_SEEN";

    public GameObject tutorialLeft;
    public GameObject tutorialRight;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnUIEnable()
    {
        UIGamePlayScore.UpdateCurrentScore(ScoreManager.score);
        UIGamePlayScore.UpdateBestScore(ScoreManager.bestScore);

        // The first round ever shows the hints until the first tap.
        if (PlayerPrefs.GetInt(TUTORIAL_KEY) == 0)
        {
            tutorialLeft.SetActive(true);
            GlobalData.isInTutorial = true;
        }

        // The bonus timer ends its round, so it runs only in a bonus round.
        GetComponentInChildren<Timer>(true).gameObject.SetActive(GlobalData.isInBonusRound);
    }
}
