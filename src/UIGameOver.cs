using UnityEngine;

/// <summary>
/// The game-over page; once it is up, GameManager fills in the scores and the offers.
/// </summary>
public class UIGameOver : MonoBehaviour
{
    public static UIGameOver Instance;

    public static bool isToShow;

    public GameObject reviveButton;
    public GameObject bonusButton;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnUIEnable()
    {
        GameManager.Instance.OnGameOverShowed();
    }
}
