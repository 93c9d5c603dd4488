/*
 * Moves the game between menu, play, game over, pause, revive and bonus states through static
 * GlobalData flags. Revive and bonus play set a flag and reload level 0. On that load Start calls
 * DoReset, which reads the flags to restore the last score or skip the menu with DoInstantPlay.
 * DoGameOver saves scores and shows the game-over page after Wait.one. OnGameOverShowed then
 * chooses the bonus, rate, interstitial and revive options.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public ObjectPool platformPool;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        DoReset();
    }

    public void DoPlay()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.bgSound);

        // The gameplay flags are set only inside the Hide callback, so play starts after the menu
        // has finished hiding.
        UI.Instance.Hide((isFinished) => {

            GlobalData.isToStart = true;

            UI.Instance.Show(UI.Instance.gamePlayPrefab, true, false, true);

            GlobalData.isInGamePlay = true;

            UI.IsGamePlayUIActive = true;
        }, true);
    }

    public void DoInstantPlay()
    {
        // Skips the hide transition and switches pages immediately, for reloads that should go
        // straight into play.
        UI.Instance.currentActivePage.SetActive(false);

        UI.Instance.Show(UI.Instance.gamePlayPrefab, true, false, true);

        GlobalData.isInGamePlay = true;

        UI.IsGamePlayUIActive = true;

        SoundManager.Instance.PlaySound(SoundManager.Instance.bgSound);
    }

    public void DoGameOver()
    {
        if(PlayerView.Instance.isCharacter)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.charGameOver);
        }
        else
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);
        }

        GlobalData.isInGamePlay = false;

        GlobalData.isGameOver = true;

        // Scores are saved here, before the delayed page shows, so the game-over page reads the
        // final values.
        UIGameOver.isToShow = false;

        ScoreManager.SaveLastScore();
        ScoreManager.Instance.SaveHighScore();

        StartCoroutine(ShowingGameOver());
    }

    private IEnumerator ShowingGameOver()
    {
        yield return Wait.one;

        UI.Instance.Show(UI.Instance.gameOverPrefab, true, false, true);

        SoundManager.Instance.StopSound(SoundManager.Instance.bgSound);

        UI.IsGamePlayUIActive = false;
    }

    public void OnGameOverShowed()
    {
        UIGameOverScore.UpdateBestScore(ScoreManager.bestScore);
        UIGameOverScore.UpdateCurrentScore(ScoreManager.score);

        UIGameOver.Instance.reviveButton.SetActive(false);

        // Every tenth game shows the bonus button and restarts the count: games 1 through 9 hide
        // it, game 10 resets the counter to 0 and shows it.
        ScoreManager.gameCounter++;
        if (ScoreManager.gameCounter >= 10)
        {
            ScoreManager.gameCounter = 0;
            UIGameOver.Instance.bonusButton.SetActive(true);
        }
        else
        {
            UIGameOver.Instance.bonusButton.SetActive(false);
        }

        // A rate prompt takes priority; otherwise ads and the revive button are considered only
        // outside a revived run and without the ".removead" purchase.
        if (RateApp.IsToOfferRateApp())
        {
            RateApp.OfferRate();
        }
        else if (!GlobalData.isInRevive && !Store.IsPurchased(".removead"))
        {
            if (AdService.IsToOfferInterstitalAd())
            {
                AdService.ShowInterstitialAd();
            }

            if (!GlobalData.isInRevive && !Store.IsPurchased(".removead") && AdService.IsVideoAvailable())
            {
                UIGameOver.Instance.reviveButton.SetActive(true);
            }
        }

        if (GlobalData.isInBonusRound)
        {
            GlobalData.isInBonusRound = false;
        }

        // Cleared last, so a revived run cannot offer revive again when it ends, and the next run
        // can.
        GlobalData.isInRevive = false;
    }

    public void DoBonusGameOver()
    {
        GlobalData.isInBonusRound = false;
        GlobalData.isInGamePlay = false;

        GlobalData.isGameOver = true;

        Notification.Instance.rubyCount.text = ScoreManager.bonusRuby.ToString();

        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);

        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue("you_won"), Notification.TYPE.RUBY, true);

        // Reset only after the count has been written into the popup text.
        ScoreManager.bonusRuby = 0;
    }

    public void DoReset()
    {
        GlobalData.isInGamePlay = false;

        GlobalData.isGameOver = false;

        GlobalData.isToStart = false;

        ScoreManager.score = 0;

        PlatformView.shieldCount = 0;
        PlatformView.powerCount = 0;

        // isInRevive is still set after the reload, so the score is replaced by the saved last
        // score rather than staying at 0.
        if (GlobalData.isInRevive)
        {
            ScoreManager.score = ScoreManager.GetLastScore();
            DoInstantPlay();
        }

        if (GlobalData.isInBonusRound || GlobalData.isToReplay)
        {
            GlobalData.isToReplay = false;
            DoInstantPlay();
        }
    }

    public void DoPause()
    {
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.paused)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), Notification.TYPE.PAUSE, false);
     
        GlobalData.isInPause = true;
        // A time scale of 0 freezes physics and scaled-time updates until DoResume sets it back to
        // 1.
        Time.timeScale = 0;
    }

    public void DoResume()
    {
        Time.timeScale = 1;
        GlobalData.isInPause = false;
    }

    public void DoRevive()
    {
        GlobalData.isInRevive = true;
        Navigation.Instance.LoadLevel(0, true);
    }

    public void DoBonusPlay()
    {
        GlobalData.isInBonusRound = true;
        Navigation.Instance.LoadLevel(0, true);
    }
}
