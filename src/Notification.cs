/*
 * Runs the game's shared modal popup and its loading bar. OpenPopUp hides every button and image,
 * then shows the set for the requested TYPE and records it in CURRENT_ACTION. Submit later
 * branches on that value, closes through _ClosingPopUp and runs the chosen action in the close
 * callback. Open, close and progress-bar animations run as coroutines on unscaled time, so they
 * play while time is stopped, and they coordinate through the static isOpened and busy flags.
 * Other scripts reach the popup through the static Instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.CompilerServices;

public class Notification : MonoBehaviour
{
    public static Notification Instance;
    public static bool isOpened;
    /// <summary>
    /// Set while a zoom coroutine runs; _ShowingPopUp skips its whole animation while it is set.
    /// </summary>
    public static bool isNotificationZoomBusy;
    /// <summary>
    /// Set while a fade runs; _ClosingPopUp waits for it to clear before it starts.
    /// </summary>
    public static bool isNotificationFadeBusy;
	/// <summary>
	/// Armed by OneTimeWowPopUps; within this class only Awake sets it back to false.
	/// </summary>
	public static bool timeToShowWow;

    public GameObject canvas;
    public Canvas _canvas;// Local pop up canvas
	public Image characterImage;
	public Text rubyCount;
    /// <summary>
    /// Written by OpenPopUp and read by Submit and ClosePopUp to pick the follow-up action.
    /// </summary>
    public TYPE CURRENT_ACTION;// popup type
    //UI
    public Image NotificationPanel;
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIRevivalImage;
    public GameObject UICoinRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIPAUSEImage;
    public GameObject UIHomeImage;
    public GameObject UISoundImage;
	public GameObject UIWowImage;
	public GameObject UICharacterImage;
	public GameObject UIRuby;
	public ParticleSystem rubyParticle;
    public GameObject[] buttons;
    public Text[] buttonTexts;
    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Image UIProgressBarPanel;
    bool isClicked;
	/// <summary>
	/// Set by OpenPopUp and consumed by ClosePopUp(bool), which then reloads scene index 0.
	/// </summary>
	public bool isToReload = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Static fields keep their values across scene loads, so each new instance clears the open
        // and busy flags; Instance still keeps the first object assigned.
        isOpened = false;
        isNotificationZoomBusy = false;
        isNotificationFadeBusy = false;
		timeToShowWow = false;
    }

    /// <summary>
    /// The callback receives true once both zoom steps of the loading animation have finished; it
    /// is never called with false.
    /// </summary>
    public void ShowProgressBar(Action<bool> isShowing)// show progress bar
    {
        StartCoroutine(_ShowingProgressBar(isShown =>
        {
            isShowing(isShown);
        }));
    }

    public void HideProgressBar()// hide progress bar
    {
        StartCoroutine(_HidingProgressBar());
    }

    public void OpenPopUp(string title, string description, TYPE T, bool isToReload = false)// open any popup by its type. Mentain type of pop up to preform in each listner 
    {
		// The cross-promotion thumbnail is closed even when the loading check below returns
		// without opening anything.
		if (!Store.IsPurchased(".removead")) {
			CrossPromotion.CloseThumbnail();
		}

		// While a level is loading, the request is dropped, not queued.
		if (Navigation.Instance.isInLoading) {
			return;
		}

		this.isToReload = isToReload;
        _canvas.worldCamera = Camera.main;// add current scene camera to its canvas
        isOpened = true;
        canvas.SetActive(true);// make pop up visible

        StartCoroutine(_FadeTo(NotificationPanel, 0.9f, 0.2f));// fade in

        UIPopUpTitle.text = title;// popup title and description
        UIPopUpDescription.text = description;

        // buttons needs at least four entries and buttonTexts at least three; every button and
        // image is hidden first, so nothing from an earlier popup stays visible.
        buttons[0].SetActive(false);// reset ui elements
        buttons[1].SetActive(false);
        buttons[2].SetActive(false);
        buttons[3].SetActive(false);

        UISuccessImage.SetActive(false);
        UIRevivalImage.SetActive(false);
        UICoinRevivalImage.SetActive(false);
        UIErrorImage.SetActive(false);
        UIPAUSEImage.SetActive(false);
        UIHomeImage.SetActive(false);
        UISoundImage.SetActive(false);
        UIRateImage.SetActive(false);
		UIWowImage.SetActive(false);
		UICharacterImage.SetActive(false);
		UIRuby.SetActive (false);

        switch (T)
        {
            case TYPE.SUCCESS://Success
                {
                    buttons[2].SetActive(true);// show buttons
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));// button text and its action
                    CURRENT_ACTION = TYPE.SUCCESS;// current popup type
                    UISuccessImage.SetActive(true);// image to show
                    StartCoroutine(_ShowingPopUp());// do animation and event
                    break;
                }
            case TYPE.ERROR://Error
                {
                    buttons[2].SetActive(true);
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.ERROR;
                    UIErrorImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
                    break;
                }
			case TYPE.CHARACTER_UNLOCK:
				{
					buttons[2].SetActive(true);
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
					// Records ERROR rather than CHARACTER_UNLOCK, so Submit closes this popup
					// through its ERROR branch.
					CURRENT_ACTION = TYPE.ERROR;
					UICharacterImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
					break;
				}
			case TYPE.RUBY:
				{
					buttons[2].SetActive(true);
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
					CURRENT_ACTION = TYPE.RUBY;
					UIRuby.SetActive(true);
					StartCoroutine(_ShowingPopUp());
					// Only this type plays the ruby particle effect, started as the zoom begins.
					rubyParticle.Play ();
					break;
				}
			case TYPE.ERROR_REVIVAL:
				{
					buttons[2].SetActive(true);
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
					CURRENT_ACTION = TYPE.ERROR_REVIVAL;
					UIErrorImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
					break;
				}
			case TYPE.REVIVAL://Video
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
					buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
					buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.REVIVAL;
                    UIRevivalImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
                    break;
                }
			case TYPE.COIN_REVIVAL://Coin
				{
					buttons[0].SetActive(true);
					buttons[1].SetActive(true);
					buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
					buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
					CURRENT_ACTION = TYPE.COIN_REVIVAL;
					UICoinRevivalImage.SetActive (true);
					StartCoroutine (_ShowingPopUp ());
					break;
				}
            case TYPE.RATE://Rate
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
					buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
					buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.later));
                    CURRENT_ACTION = TYPE.RATE;
                    UIRateImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
                    break;
                }
			case TYPE.WOW://Wow
				{
					buttons[1].SetActive(true);
					buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share));
					buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
					CURRENT_ACTION = TYPE.WOW;
					UIWowImage.SetActive(true);
					StartCoroutine(_ShowingPopUp());
					break;

				}
            case TYPE.PAUSE:// Pause
                {
                    buttons[2].SetActive(true);
					buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.PAUSE;
                    UIPAUSEImage.SetActive(true);
                    UIHomeImage.SetActive(true);
                    UISoundImage.SetActive(true);
                    // Unlike the other types, PAUSE appears at once through ShowingPopUP, with no
                    // zoom animation.
                    UIPAUSEImage.transform.localScale = PV.V_1_1_1;
                    ShowingPopUP();
                    break;
                }
            case TYPE.EXIT:// Exit
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
					buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
					buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.EXIT;
                    UIErrorImage.SetActive(true);
                    StartCoroutine(_ShowingPopUp());
                    break;
                }
        }
    }

    public void ClosePopUp(bool loadGameModes = false)
    {
		if (!Store.IsPurchased(".removead")) {
			if (CrossPromotion.IsToShowThumbnail() && UIGameOver.Instance != null) {
				CrossPromotion.ShowThumbnail ();
			}
		}
		
		// When time is stopped, closing first resumes through GameManager; the GlobalData flags
		// are cleared only in that stopped case.
		if (Time.timeScale == 0) {
			GameManager.Instance.DoResume ();
			if (loadGameModes) {
				GlobalData.isInGamePlay = false;
				GlobalData.isGameOver = false;
				GlobalData.isInTutorial = false;
			}
		}

		// The reload starts before the close animation runs.
		if (isToReload) {
			isToReload = false;
			Navigation.Instance.LoadLevel(0, true);
		}

        // Closing a rate popup pushes the stored counter forward by
        // CONSTRAIN.RATE_GAME_PLAY_COUNT; a missing key reads as 0, so the first close stores
        // exactly that constant.
        if (CURRENT_ACTION == TYPE.RATE)
        {
            int count = PlayerPrefs.GetInt("rate_at_gameplay_key");
            count += CONSTRAIN.RATE_GAME_PLAY_COUNT;
            PlayerPrefs.SetInt("rate_at_gameplay_key", count);
        }

        // The pause flag and the double-tap guard are cleared only after the close animation ends.
        StartCoroutine(_ClosingPopUp(isClosed =>
        {
            GlobalData.isInPause = false;
            isClicked = false;
        }));
    }

    /// <summary>
    /// Unlike the overload above, this one skips the resume, reload and rate-counter steps and only
    /// animates the close before calling done.
    /// </summary>
    public void ClosePopUp(Action<bool> done)
    {
		if (!Store.IsPurchased(".removead")) {
			if (CrossPromotion.IsToShowThumbnail() && UIGameOver.Instance != null ) {
				CrossPromotion.ShowThumbnail ();
			}
		}

		StartCoroutine(_ClosingPopUp(isClosed =>
        {
            done(isClosed);
        }));
    }

    public void Submit(bool loadMainMenu = false)
    {
        // isClicked blocks double taps until the close callback resets it.
        if (!isClicked)
        {
            isClicked = true;
            // SUCCESS, RUBY, ERROR and ERROR_REVIVAL only close the popup and release the guard.
            if (CURRENT_ACTION == TYPE.SUCCESS || CURRENT_ACTION == TYPE.RUBY)
            {
                ClosePopUp(isClosed =>
				{
					isClicked = false;
				});
            }
            else if (CURRENT_ACTION == TYPE.ERROR)
            {
                ClosePopUp(isClosed =>
				{
					isClicked = false;
				});
            }
			else if (CURRENT_ACTION == TYPE.ERROR_REVIVAL)
			{
				ClosePopUp(isClosed =>
				{
					isClicked = false;
				});
			}
            else if (CURRENT_ACTION == TYPE.RATE)
            {
                // Rating opens only after the popup has fully closed.
                ClosePopUp(isClosed =>
				{
					RateApp.Rate();
					isClicked = false;
					RateApp.DoNotShowRateOffer();
				});
            }
            else if (CURRENT_ACTION == TYPE.REVIVAL)
            {
                ClosePopUp(isClosed =>
				{
					AnalyticsService.Report("Expert_Revival_Took_By_Video");
                    // The revive waits for the video and comes only when it was watched to the end.
                    AdService.ShowVideoAd(isVideoFinished =>
                    {
                        if (isVideoFinished)
                            GameManager.Instance.DoRevive();
                    });
					// The guard is released right after the video is requested, without waiting
					// for its result.
					isClicked = false;
				});
            }
			else if(CURRENT_ACTION == TYPE.COIN_REVIVAL)
			{
				ClosePopUp(isClosed =>
				{
					// Store.Take is called for 25 of vc only after the close animation ends, and
					// the revive follows with no check of its result here.
					Store.Take("vc", 25);
					GameManager.Instance.DoRevive();
					isClicked = false;
				});
			}
            else if (CURRENT_ACTION == TYPE.PAUSE)
            {
                // The game resumes before the close animation starts; when loadMainMenu is set,
                // the GlobalData flags are cleared at once, not in the callback.
                GameManager.Instance.DoResume();
                ClosePopUp(isClosed =>
				{
					GlobalData.isInPause = false;
					isClicked = false;
				});
				if (loadMainMenu) 
				{
					GlobalData.isInGamePlay = false;
					GlobalData.isGameOver = false;
					GlobalData.isInTutorial = false;
				}
            }
            else if (CURRENT_ACTION == TYPE.EXIT)
            {
                ClosePopUp(isClosed =>
				{
					GlobalData.isInPause = false;
					isClicked = false;
				});
                // Quit is requested at once, without waiting for the close callback.
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Shows the popup immediately at its final scale with no animation; only the PAUSE case uses
    /// it.
    /// </summary>
    void ShowingPopUP()
    {
        canvas.SetActive(true);
        NotificationPanel.color = Colors.Alpha(NotificationPanel.color, 220);
        UIParentPopUp.transform.localScale = PV.V_1_1_1;
    }

    /// <summary>
    /// Fades the shared panel and runs two chained 0.2-second zooms on the loading graphic through
    /// Actions, then reports true.
    /// </summary>
    IEnumerator _ShowingProgressBar(Action<bool> isShown)
    {
        canvas.SetActive(true);
        _canvas.worldCamera = Camera.main;
        StartCoroutine(Actions.FadeTo(NotificationPanel, 0.9f, 0.2f));// fade in
        UIParentProgressBar.SetActive(true);// show progess bar
		StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));// animatation
        yield return PV.W_P2;
		StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1_1_1, 0.2f));
        yield return PV.W_P2;
        isShown(true);
    }

    /// <summary>
    /// Runs the show sequence in reverse, but fades UIProgressBarPanel rather than
    /// NotificationPanel and deactivates the bar without any callback.
    /// </summary>
    IEnumerator _HidingProgressBar()
    {
		StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_1P3_1P3_1P3, 0.2f));// animatation
        yield return PV.W_P2;
		StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.V_0_0_0, 0.2f));// animatation
        StartCoroutine(Actions.FadeTo(UIProgressBarPanel, -0.1f, 0.2f));// fade off
        yield return PV.W_P2;
        UIParentProgressBar.SetActive(false);// hide progess bar
    }

    IEnumerator _ShowingPopUp()
    {
        // If another zoom is running, the whole opening animation is skipped, and the popup keeps
        // whatever scale it has.
        if (isNotificationZoomBusy) {
			yield break;
		}  

        StartCoroutine(_ZoomTo(UIParentPopUp, PV.V_1P3_1P3_1P3, 0.2f));// animatation
        yield return PV.W_P2;
        StartCoroutine(_ZoomTo(UIParentPopUp, PV.V_1_1_1, 0.2f));// animatation
    }

    IEnumerator _ClosingPopUp(Action<bool> isClosed)
    {
		// If a fade is still running, the close waits for it to end.
		while (isNotificationFadeBusy) {
			yield return null;
		}

        // Every close clears RateApp's pending rate request.
        RateApp.isNeedToShowRate = false;

        if (isOpened)// is already closed to not to close more
        {
			StartCoroutine(_ZoomTo(UIParentPopUp, PV.V_1P3_1P3_1P3, 0.2f));// animatation
        }
        yield return PV.W_P2;

		// The shrink, the fade and the callback run even when the popup was already closed; only
		// the first zoom is skipped.
		StartCoroutine(_ZoomTo(UIParentPopUp, PV.V_0_0_0, 0.2f));// animatation
        StartCoroutine(_FadeTo(NotificationPanel, -0.1f, 0.2f));// fade off
        yield return PV.W_P2;

        // isOpened and the canvas are reset only after both 0.2-second steps have passed.
        isOpened = false;
        canvas.SetActive(false);
        isClosed(true);
        yield return null;
    }

    public void ButtonSound()// while button clicked sound
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
    }

    public void ToggleSound()
    {

    }

    /// <summary>
    /// The loop exits before t reaches 1, so the last alpha written stops short of aValue. Fading
    /// from 0.9 toward -0.1 with t at 0.92 on the final frame leaves 0.9 - 1.0 × 0.92 = -0.02, so
    /// with short frames the negative target ends the fade at zero or below.
    /// </summary>
    IEnumerator _FadeTo(Image image, float aValue, float duration)
    {
        isNotificationFadeBusy = true;
        Color c = image.color;
        float alpha = c.a;
        for (float t = 0.0f; t < 1.0f; t += Time.unscaledDeltaTime / duration)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
        isNotificationFadeBusy = false;
    }

    /// <summary>
    /// t is advanced before the lerp, and Vector3.Lerp clamps t to 1, so the final frame lands
    /// exactly on scale; the gameObject parameter hides the component's own gameObject property.
    /// </summary>
    IEnumerator _ZoomTo(GameObject gameObject, Vector3 scale, float duration)
    {
        isNotificationZoomBusy = true;
        Vector3 startScale = gameObject.transform.localScale;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.unscaledDeltaTime / duration;
            gameObject.transform.localScale = Vector3.Lerp(startScale, scale, t);
            yield return null;
        }
        isNotificationZoomBusy = false;
    }


	/// <summary>
	/// Only arms timeToShowWow; ShowWowPanda opens the popup itself. The stored 1 means the flag is
	/// armed at most once per device, and nothing happens while score is below
	/// CONSTRAIN.SCORE_TO_SHOW_WOW.
	/// </summary>
	public void OneTimeWowPopUps(){
		string showWowPandaPopUp = "wow_pop_up_show_";
		if (PlayerPrefs.GetInt (showWowPandaPopUp) != 1) {
			if (ScoreManager.score >= CONSTRAIN.SCORE_TO_SHOW_WOW) {
				timeToShowWow = true;
				PlayerPrefs.SetInt (showWowPandaPopUp, 1);
			}
		}
	}

	public void ShowWowPanda(){
		OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.share)),
			Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.wow_panda)), TYPE.WOW);
	}

    /// <summary>
    /// OpenPopUp's switch has a case for each of these values, and CURRENT_ACTION stores the chosen
    /// one for Submit.
    /// </summary>
    public enum TYPE// popup types
    {
		ERROR = 0,
        SUCCESS = 1,
        RATE = 2,
        REVIVAL = 3,
		COIN_REVIVAL = 4,
		ERROR_REVIVAL = 5,
		PAUSE = 6,
		WOW = 7,
		EXIT = 8,
		CHARACTER_UNLOCK = 9,
		RUBY = 10,
    };
}
