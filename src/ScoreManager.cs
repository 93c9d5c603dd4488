using UnityEngine;

/// <summary>
/// The round's score and the best score. The last and best scores are kept in PlayerPrefs, so a revive
/// can restore the last one after the scene reloads.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    private const string LAST_SCORE_KEY = "LAST_SCORE";
    private const string BEST_SCORE_KEY = "BEST_SCORE";

    public static int score;
    public static int bestScore;
    public static int gameCounter;
    public static int bonusRuby;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        bestScore = PlayerPrefs.GetInt(BEST_SCORE_KEY);
    }

    public static void SaveLastScore()
    {
        PlayerPrefs.SetInt(LAST_SCORE_KEY, score);
    }

    public static int GetLastScore()
    {
        return PlayerPrefs.GetInt(LAST_SCORE_KEY);
    }

    public void SaveHighScore()
    {
        if (score > bestScore)
        {
            bestScore = score;
            PlayerPrefs.SetInt(BEST_SCORE_KEY, bestScore);
        }
    }
}
