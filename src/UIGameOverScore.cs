/*
 * Writes scores into the game-over labels through the first instance to awake, and returns the
 * label it changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOverScore : MonoBehaviour
{

    public Text scoreText;
    public Text bestScoreText;
    static UIGameOverScore Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public static Text UpdateCurrentScore(int score)
    {
        // Needs an instance: called before any Awake, Instance is null and this throws.
        Instance.scoreText.text = score.ToString();
        return Instance.scoreText;
    }

    public static Text UpdateBestScore(int score)
    {
        Instance.bestScoreText.text = score.ToString();
        return Instance.bestScoreText;
    }
}
