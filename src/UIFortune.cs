using UnityEngine;

/// <summary>
/// The fortune page: the free wheel, and a button to watch a video for rubies.
/// </summary>
public class UIFortune : MonoBehaviour
{
    public static UIFortune Instance;

    public GameObject rotateButton;
    public GameObject watchAdButton;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnUIEnable()
    {
        CheckWatchAdButton();
    }

    public void Rotate(System.Action<int> isFinished)
    {
        Fortune.Instance.Rotate(isFinished);
    }

    public void CheckWatchAdButton()
    {
        watchAdButton.SetActive(!Store.IsPurchased(".removead") && AdService.IsVideoAvailable());
    }
}
