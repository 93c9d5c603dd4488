/*
 * Drains a fill bar from full to empty over duration seconds, then ends the bonus game once per
 * enabling.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Image loadingBar;
    public int duration = 5;

    bool isCompleted;

    void OnEnable()
    {
        isCompleted = false;
        loadingBar.fillAmount = 1;
    }

    void Update()
    {
        if (!isCompleted)
        {
            if (loadingBar.fillAmount <= 0)
            {
                isCompleted = true;
                GameManager.Instance.DoBonusGameOver();
            }
            else
            {
                // With duration 5 the bar loses a fifth per second, about 0.0033 per frame at 60
                // fps.
                loadingBar.fillAmount -= (Time.deltaTime / duration);
            }
        }
    }
}
