/*
 * Runs the game for one player through Engine. The constructor starts Engine with GameScene.Build
 * as scene 0 and plays one second of frames. Each input method sends one event and then plays a
 * fixed number of frames so its effects can run. Buttons and ScreenText read the live scene,
 * walking only the active objects through Under, with a pop-up or update notice taking precedence
 * over the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part for one player: starts scene 0, runs the frames at 60 a second, turns a player's
/// taps, back key and clicks into input, and tells what the screen shows.
/// </summary>
public class Session
{
    const float FRAME = 1f / 60;

    public Session(string dataPath)
    {
        Engine.Start(dataPath, 0, new Dictionary<int, Action> { { 0, GameScene.Build } });
        // One second is 60 frames, which runs before the first screen is printed.
        Wait(1);
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds / FRAME rounded to the nearest whole number. For example,
        // 0.25 s gives 15 frames, 0.005 s gives 0 frames, and a negative value runs no frames.
        for (int i = 0; i < Math.Round(seconds / FRAME); i++) Engine.Frame(FRAME);
    }

    /// <summary>Presses the visible button of that name; false when there is none.</summary>
    public bool Click(string name)
    {
        // If names repeat, the first visible match in parent-first order wins.
        Button button = Buttons().FirstOrDefault(b => b.name == name);
        if (button == null) return false;
        // Invoke runs the listeners directly, whatever state the button is in.
        button.onClick.Invoke();
        Wait(0.5f);
        return true;
    }

    public void Tap(bool left)
    {
        // A left tap goes at one quarter of the screen width and a right tap at three quarters,
        // both at half height.
        Engine.Tap(new Vector3(left ? Screen.width / 4f : Screen.width * 3 / 4f, Screen.height / 2f));
        Wait(0.25f);
    }

    public void Back()
    {
        Engine.KeyUp(KeyCode.Escape);
        Wait(0.5f);
    }

    public void Background()
    {
        Engine.ApplicationPause(true);
        Wait(0.5f);
    }

    public string Page { get { return UI.Instance.currentActivePage.name; } }

    /// <summary>The pop-up covers the page while it is open.</summary>
    static bool PopUpShown { get { return Notification.isOpened; } }

    /// <summary>The buttons a player can press: an open pop-up or notice covers the page; the store's shelf shows with its page.</summary>
    public IEnumerable<Button> Buttons()
    {
        // The pop-up takes precedence over the update notice, and the notice takes precedence over
        // the page.
        GameObject shown = PopUpShown ? Notification.Instance.canvas : NewUpdateInfo.isOpen ? NewUpdateInfo.Instance.UpdateInfo : UI.Instance.currentActivePage;
        IEnumerable<Button> buttons = Under(shown).Select(go => go.GetComponent<Button>()).Where(b => b != null);
        // The shelf tiles are not under the purchase page, so their buttons are added whenever
        // that page is shown.
        return shown.name == UI.Instance.purchasePrefab.name ? buttons.Concat(PurchaseManager.Instance.items.Select(i => i.GetComponent<Button>())) : buttons;
    }

    public string ScreenText()
    {
        var screen = new StringBuilder("== " + Page + " ==\n");
        Describe(UI.Instance.currentActivePage, screen);
        if (Page == UI.Instance.gamePlayPrefab.name)
        {
            Vector3 player = PlayerView.Instance.transform.position;
            screen.Append("  world: player on stair " + Mathf.Round(player.z) + ", lane " + Mathf.Round(player.x) +
                (PlayerView.Instance.isInShieldMode ? ", shield" : "") + (PlayerView.Instance.isInPowerMode ? ", power" : "") +
                "; camera at height " + CameraView.mainCamera.transform.position.y.ToString("0.0") + "\n  obstacles:" +
                string.Concat(ObstacleController.Instance.obstacleList.SelectMany(o => o.GetComponentsInChildren<Collider>()).Select(c => " " + c.name + " " + c.transform.position)) + "\n  stairs ahead:");
            // The stairs listed are those active in the pool with z between the player's z − 0.5
            // and z + 4, sorted by z.
            foreach (PlatformView stair in GameManager.Instance.platformPool.GetComponentsInChildren<PlatformView>()
                .Where(p => GameManager.Instance.platformPool.ActiveSelfInScope(p.gameObject) && p.transform.position.z > player.z - 0.5f && p.transform.position.z < player.z + 4)
                .OrderBy(p => p.transform.position.z))
                screen.Append(" [" + Mathf.Round(stair.transform.position.z) + ":" + string.Concat(Under(stair.gameObject).Skip(1)
                    .Select(item => " " + item.name + "@" + Mathf.Round(item.transform.position.x))) + "]");
            screen.Append("\n");
        }
        if (Page == UI.Instance.purchasePrefab.name)
            screen.Append("  shelf:" + string.Concat(PurchaseManager.Instance.items.Select(i => " " + i.name +
                (i.locker.activeSelf ? " (locked)" : "") + (CharacterRotation.Instance.characterTransform == i.characterRotationT ? " (selected)" : ""))) + "\n");
        if (NewUpdateInfo.Instance.UpdateInfo.activeInHierarchy)
        {
            screen.Append("-- update notice --\n");
            Describe(NewUpdateInfo.Instance.UpdateInfo, screen);
        }
        if (PopUpShown)
        {
            screen.Append("-- pop-up --\n");
            Describe(Notification.Instance.canvas, screen);
        }
        // The engine log is emptied after each screen, so each line is printed only once.
        foreach (string line in Engine.log) screen.Append("  > " + line + "\n");
        Engine.log.Clear();
        return screen.ToString();
    }

    /// <summary>The texts, pictures and buttons shown under root; a button shows its own text or picture.</summary>
    static void Describe(GameObject root, StringBuilder screen)
    {
        var texts = new List<string>();
        var buttons = new List<string>();
        foreach (GameObject go in Under(root))
        {
            if (go.GetComponent<Button>() != null) buttons.Add(go.name);
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            Image image = go.GetComponent<Image>();
            // A Text takes precedence over a TextMesh, and a TextMesh over an Image with a sprite.
            // An object that shows none of these adds nothing.
            string shown = text != null ? text.text : mesh != null ? mesh.text : image != null && image.sprite != null ? "(" + image.sprite.name + ")" : null;
            if (shown == null) continue;
            // Content inside a button is added to the most recently listed button. This depends on
            // Under yielding parents before their children.
            if (go.GetComponentInParent<Button>() != null) buttons[buttons.Count - 1] += " [" + shown + "]";
            else texts.Add(go.name + ": " + shown);
        }
        if (texts.Count > 0) screen.Append("  " + string.Join(" | ", texts) + "\n");
        if (buttons.Count > 0) screen.Append("  buttons: " + string.Join(", ", buttons) + "\n");
    }

    /// <summary>Root and its active descendants, parents first.</summary>
    static IEnumerable<GameObject> Under(GameObject root)
    {
        // An inactive root yields nothing, so hidden subtrees are skipped entirely.
        if (!root.activeInHierarchy) yield break;
        yield return root;
        foreach (Transform child in root.transform)
            foreach (GameObject go in Under(child.gameObject)) yield return go;
    }
}
