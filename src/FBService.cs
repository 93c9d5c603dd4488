using UnityEngine;
using Facebook.Unity;

public class FBService : MonoBehaviour
{

    // Awake function from Unity's MonoBehavior
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Freezes time-scaled updates while the SDK overlay hides the game; the else branch
            // restores normal speed once the game is shown again.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
