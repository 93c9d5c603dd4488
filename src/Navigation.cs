/*
 * Covers each scene change with a full-screen panel and routes the Escape key to the right close,
 * pause or page action. StartLoading shows the canvas, fades the panel in and then loads the scene
 * by build index, setting isInLoading for the whole transition. When the scene-loaded event fires
 * and the auto-end flag is set, EndLoading fades the panel out, hides the canvas and clears
 * isInLoading. If autoEnd was false, a caller must call EndLoadingLevel itself. Escape is ignored
 * while isInLoading is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
using static Localize;

public class Navigation : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake, so later copies leave it pointing at the first one.
    /// </summary>
    public static Navigation Instance;

    public Canvas canvas;
    public Image loadingPanel;

    [HideInInspector] public bool isInLoading = false;
    /// <summary>
    /// Read in OnSceneLoaded to decide whether the fade-out starts on its own.
    /// </summary>
    private bool isToEndAutomatically = false;

    void Awake() {

        if (Instance == null) {
            Instance = this;
        }
    }

    public void LoadLevel(string levelName, bool autoEnd = true) {

        if (!isInLoading) {
        }
    }

    public void LoadLevel(int levelNo, bool autoEnd = true) {

        if (!isInLoading) {
            // Skipped while a load is running, so a second call cannot start another fade.
            StartCoroutine(StartLoading(levelNo, autoEnd));
        }
    }

    /// <summary>
    /// Needed when LoadLevel was called with autoEnd false, because nothing else ends the loading
    /// state then.
    /// </summary>
    public void EndLoadingLevel() {

        StartCoroutine(EndLoading());
    }

    // Update is called once per frame
    void Update() {

        if (Input.GetKeyUp(KeyCode.Escape) && !isInLoading) {

            Back();
        }
    }

    /// <summary>
    /// Checks run in order and only the first match acts, so an open popup is closed before any
    /// pause or page change happens.
    /// </summary>
    public void Back() {

        if (Notification.isOpened) {

            Notification.Instance.ClosePopUp();
        }
        else if (NewUpdateInfo.isOpen) {

            NewUpdateInfo.Instance.CloseUpdateInfo();
        }
        else if (com.ralvetro.services.PushNotificationService.PushNotification.Instance != null && com.ralvetro.services.PushNotificationService.PushNotification.isNotificationPopUpOpen) {

            com.ralvetro.services.PushNotificationService.PushNotification.Instance.HideNotification();
        }
        else if (GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause) {
            GameManager.Instance.DoPause();
        }
        else if (GlobalData.isInPause) {
            GameManager.Instance.DoResume();
        }
        else if (UI.Instance.currentActivePage.name == UI.Instance.languagePrefab.name ||
            UI.Instance.currentActivePage.name == UI.Instance.gameOverPrefab.name) {

            // The language and game-over pages go back by reloading build index 0.
            LoadLevel(0);
        }
        else if (UI.Instance.currentActivePage.name == UI.Instance.menuPrefab.name &&
            SceneManager.GetActiveScene().buildIndex == 0) {

            // isToReload is false, so closing the quit prompt does not reload the scene.
            Notification.Instance.OpenPopUp(Localize.Instance.GetTextValue(GetMemberName(() => Messages.exit)),
                Localize.Instance.GetTextValue(GetMemberName(() => Messages.quit_game)),
                Notification.TYPE.EXIT, isToReload: false);
        }
        else if (UI.Instance.currentActivePage.name != UI.Instance.gamePlayPrefab.name &&
           !(UI.Instance.currentActivePage.name == UI.Instance.menuPrefab.name ||
               UI.Instance.currentActivePage.name == UI.Instance.gameOverPrefab.name)) {

            // Pages other than gameplay, menu and game over return to the page shown before; the
            // menu outside scene 0 does nothing.
            UI.Instance.Show(UI.Instance.previousActivePage);
        }
    }

    private void OnApplicationPause() {

        // Pauses only during gameplay and not while in the revive state.
        if (GlobalData.isInGamePlay && !GlobalData.isInRevive) {

            GameManager.Instance.DoPause();
        }
    }

    private void OnEnable() {

        // Paired with the removal in OnDisable, so a disabled object gets no scene-loaded calls.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable() {

        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {

        if (isToEndAutomatically) {

            EndLoadingLevel();
        }
    }

    IEnumerator StartLoading(int level, bool autoEnd) {

        isInLoading = true;

        isToEndAutomatically = autoEnd;

        canvas.gameObject.SetActive(true);

        Color loadingPanelColor = loadingPanel.color;
        // Alpha starts at 0, so the panel always fades from clear to opaque over 0.2 seconds.
        loadingPanelColor.a = 0;
        loadingPanel.color = loadingPanelColor;

        yield return StartCoroutine(Actions.FadeTo(loadingPanel, 1, 0.2f));

        // The scene loads only once the panel is opaque, which hides the switch.
        SceneManager.LoadScene(level);
    }

    IEnumerator EndLoading() {

        yield return StartCoroutine(Actions.FadeTo(loadingPanel, 0, 0.2f));

        canvas.gameObject.SetActive(false);

        // Restores the default, so the next load ends on its own unless told otherwise.
        isToEndAutomatically = true;
        isInLoading = false;
    }
}
