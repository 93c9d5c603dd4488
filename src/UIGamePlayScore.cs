/*
 * Writes scores into the gameplay labels through the first instance to awake, and returns the
 * label it changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayScore : MonoBehaviour
{

    public Text scoreText;
    public Text bestScoreText;
    static UIGamePlayScore Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public static Text UpdateCurrentScore(int score)
    {
		// With no instance the current score is skipped and null is returned; UpdateBestScore
		// needs an instance.
		if (Instance != null) {
			Instance.scoreText.text = score.ToString ();
			return Instance.scoreText;
		} else
			return null;
    }

    public static Text UpdateBestScore(int score)
    {
        Instance.bestScoreText.text = score.ToString();
        return Instance.bestScoreText;
    }
}
