/*
 * Holds the handlers that menu and gameplay buttons call. Most play the button sound and then pass
 * the request to the game, navigation, store, ad or social services. Reward handlers fill in the
 * notification's amount or image before opening the popup, so the popup shows the prize, and they
 * play the celebrate sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour
{

    public void LanguagePage()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // Show ignores the request while another page transition is still running.
        UI.Instance.Show(UI.Instance.languagePrefab);
    }

    public void Back()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Navigation.Instance.Back();
    }

    public void BonusRound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        GameManager.Instance.DoBonusPlay();
    }

    public void Home()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Navigation.Instance.LoadLevel(0, true);
    }

    public void ToggleSound()
    {
        // The sound plays inside the callback, after the toggle. OnSoundToggled then lets
        // listeners such as UISound refresh their icons.
        SoundManager.Instance.ToggleSound(delegate(bool isSoundOn) {
			SoundManager.Instance.PlaySound(SoundManager.Instance.button);
			SoundManager.OnSoundToggled();
        });
    }

    public void Play()
    {
        // Unlike most handlers, this one and PlayInstant call the game before playing the button
        // sound.
        GameManager.Instance.DoPlay();
		SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void PlayInstant()
    {
        GameManager.Instance.DoInstantPlay();
		SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void Pause()
    {
        GameManager.Instance.DoPause();
    }

    public void Replay()
    {
        // Replay skips Navigation and loads scene 0 directly; the flag is static, so it survives
        // the reload.
        GlobalData.isToReplay = true;
        Application.LoadLevel(0);
    }

    public void PlaySound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void Purchase()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // The loading panel is left up; the purchase page hides it once it receives OnUIEnable.
        UI.Instance.Show(UI.Instance.purchasePrefab, true, true, false);
    }

    public void Fortune()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        UI.Instance.Show(UI.Instance.fortuneWheelPrefab);
    }

    public void RemoveAd()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Store.Buy(".removead");
    }

    public void BuyRubies()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Store.Buy(".1000rubies");
    }

    public void Restore()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Store.Restore();
    }

    public void ReloadScene()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        Navigation.Instance.LoadLevel(0, true);
    }

    public void Revive()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // The revive waits for the video and comes only when it was watched to the end.
        AdService.ShowVideoAd(delegate(bool isVideoFinished) {
            if (isVideoFinished)
                GameManager.Instance.DoRevive();
		});
    }

    public void WatchAd(int rubyCount)
    {
        AdService.ShowVideoAd(delegate(bool isVideoFinished) {
            // A video closed early gives nothing.
            if (!isVideoFinished)
                return;
            // The amount is written before OpenPopUp so the popup shows 25, the same amount given
            // as "vc" below.
            Notification.Instance.rubyCount.text = 25.ToString();
            SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue("you_won"), Notification.TYPE.RUBY, false);
            Store.Give("vc", 25);

        });

    }

    public void DeactiveButton(GameObject button)
    {
        button.SetActive(false);
    }

    public void UnlockRandomCharacter()
    {
        // The returned character's sprite is copied into the popup before it opens.
        ItemInfo characterInfo = PurchaseManager.Instance.UnlockRandomCharacter();
        Notification.Instance.characterImage.sprite = characterInfo.characterImage.sprite;
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue("unlocked"), Notification.TYPE.CHARACTER_UNLOCK, false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
    }

    public void FreeGift()
    {
        // Stores the claim time and first-offer flag through IncentiveService, then gives 25 "vc"
        // and shows that amount in the popup.
        IncentiveService.SaveCurrentTime();
        IncentiveService.SetFlagToFirstTimeOffer();
        Store.Give("vc", 25);
        Notification.Instance.rubyCount.text = 25.ToString();
        Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue("you_won"), Notification.TYPE.RUBY, false);
        SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
    }

    public void Share()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        // Sharing begins by asking for write permission; nothing else happens here.
        Permission.Instance.AskWritePermission();
    }

    public void Leaderboard()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        SocialService.ShowLeaderBoard();
    }

    public void Achievement()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        SocialService.ShowAchievement();
    }

    public void RotateWheel()
    {
        UIFortune.Instance.Rotate(delegate(int prizeValue) {
            // The popup shows the prize value the wheel reports; this handler gives no currency
            // itself.
            Notification.Instance.rubyCount.text = prizeValue.ToString();
            SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue("you_won"), Notification.TYPE.RUBY, false);
        });
    }

	public void MoreGames(){
		// Only the button sound plays here.
		SoundManager.Instance.PlaySound(SoundManager.Instance.button);
	}

	public void Like(){
		// Opens a fixed external page in the browser.
		Application.OpenURL("https://studio.example/like");
	}
}
