/*
 * Drives the menu and its neighbours through Session clicks, back presses and waits, and checks
 * the screen text, static flags and saved preferences. Click fails the test on any button that is
 * not visible, so tests first dismiss the update notice with Close or through Play. Tests that
 * call Restart check what a second run remembers from the first, through the preferences kept in
 * the test's own folder. Ad, social, share and app calls are checked by the log lines they leave
 * in the screen text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu and around it: start, the update notice, the back key, sound, languages, social, ads and the rate prompt.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void TheGameStartsOnTheMenuWithTheBannerAndTheUpdateNoticeOnce()
    {
        // The screen starts with the page name and lists the visible buttons, each with its label
        // in brackets where one is shown, so the order of the button list is part of the
        // assertion.
        string screen = Screen();
        Assert.StartsWith("== Menu ==", screen);
        Assert.Contains("buttons: Play [TAP], Purchase [PURCHASE], Fortune, FreeGift, Toggle", screen);
        Assert.Contains("-- update notice --\n  buttons: Close", screen);
        Assert.Contains("[ads] banner shown", screen);
        Click("Close");
        // Closing the notice must deactivate its object, not only drop it from the screen text.
        Assert.False(NewUpdateInfo.Instance.UpdateInfo.activeSelf);
        Assert.DoesNotContain("update notice", Screen());

        // Restart keeps the preferences folder, so a notice closed once stays closed on the second
        // run.
        Restart();
        Assert.DoesNotContain("update notice", Screen());
        Assert.False(NewUpdateInfo.Instance.UpdateInfo.activeSelf);
    }

    [Fact]
    public void TheBackKeyLeavesEachPageAndAsksBeforeQuitting()
    {
        Click("Close");
        // Fortune and Purchase each return to the menu straight after Back, with no wait.
        foreach (string page in new[] { "Fortune", "Purchase" })
        {
            Click(page);
            Assert.Equal(page, game.Page);
            game.Back();
            Assert.Equal("Menu", game.Page);
        }
        Click("Toggle");
        Click("Language");
        game.Back();
        // Leaving the language page is given a second before the page is checked.
        game.Wait(1);
        Assert.Equal("Menu", game.Page);
        Click("Play");
        DieOnSpike();
        // Back from the game-over page also lands on the menu after a second.
        game.Back();
        game.Wait(1);
        Assert.Equal("Menu", game.Page);

        // On the menu itself Back does not leave but opens the exit dialog: No leaves
        // quitRequested false, and a second Back followed by Yes sets it.
        game.Back();
        Assert.Contains("Title: EXIT | Description: QUIT THE GAME?", Screen());
        Click("No");
        Assert.False(Engine.quitRequested);
        game.Back();
        Click("Yes");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void TheSoundButtonTurnsTheSoundOffAndOnWithItsIcon()
    {
        Play();
        game.Tap(false);
        Click("Pause");
        // Sound is turned off from the pause page during a round, and the music has to stay off
        // after going home and in the next round.
        Click("Sound");
        Assert.False(SoundManager.isSound);
        Assert.False(SoundManager.Instance.bgSound.isPlaying, "the music stops in the round");
        Click("Home");
        game.Wait(1);
        Click("Toggle");
        Assert.Contains("Sound [(sound_off)]", Screen());
        Click("Play");
        Assert.False(SoundManager.Instance.bgSound.isPlaying);

        // After the restart the icon still shows sound_off, so the setting was saved; clicking
        // Sound turns isSound back on.
        Restart();
        Click("Toggle");
        Assert.Contains("Sound [(sound_off)]", Screen());
        Click("Sound");
        Assert.Contains("Sound [(sound_on)]", Screen());
        Assert.True(SoundManager.isSound);
    }

    [Fact]
    public void ALanguageChosenOnItsPageReloadsTheLabelsAndIsKept()
    {
        Click("Close");
        Click("Toggle");
        Click("Language");
        Assert.Contains("German [Deutsch], Urdu [ودرا]", Screen());
        Click("German");
        // The wait lets the labels reload before they are read.
        game.Wait(1);
        Assert.Contains("Play [TIPPEN], Purchase [KAUFEN]", Screen());

        Restart();
        // German is kept across the restart, and no Close is needed because the first run already
        // closed the notice.
        Assert.Contains("Play [TIPPEN]", Screen());
        Click("Toggle");
        Click("Language");
        Click("Arabic");
        game.Wait(1);
        // Arabic labels are compared through ArabicShown, because the screen shows them in
        // reversed character order.
        Assert.Contains("Play [" + ArabicShown("tap") + "]", Screen());
        game.Back();
        Assert.Contains("Title: " + ArabicShown("exit"), Screen());
    }

    /// <summary>The Arabic file's text, in the visual order the screen shows it.</summary>
    static string ArabicShown(string key)
    {
        // Reads the language file copied next to the test binaries and takes the first line that
        // starts with the key and a comma; First throws when no line does.
        string line = System.IO.File.ReadAllLines(System.AppContext.BaseDirectory + "Resources/Languages/Arabic.txt").First(l => l.StartsWith(key + ","));
        // Everything after the first comma is the text, and its characters are reversed: for key
        // tap and text abc the result is cba.
        return new string(line.Substring(key.Length + 1).Reverse().ToArray());
    }

    [Fact]
    public void TheLocalizedTextIsSplitAtTheFirstCommaAndAnUnknownKeyIsEmpty()
    {
        // The expected text holds a comma of its own, so only the first comma in a line separates
        // the key from its value.
        Assert.Equal("If you like the game, would you please leave a review?", Localize.Instance.GetTextValue("if_you_like_this_game"));
        Assert.Equal("", Localize.Instance.GetTextValue("no_such_key"));
        // The variable-key lookup on rate gives the same RATE that the rate prompt uses as its
        // title.
        Assert.Equal("RATE", Localize.Instance.GetTextWithVariableKey("rate"));
    }

    [Fact]
    public void TheButtonSetTogglerSwapsTheTwoSets()
    {
        Click("Close");
        Click("Toggle");
        // Toggle swaps two button groups, and each assertion checks that the other group is gone.
        Assert.Contains("Toggle, Language [LANGUAGE], MoreGames [MORE GAMES], RemoveAd, Sound", Screen());
        Assert.DoesNotContain("Leaderboard", Screen());
        Click("Toggle");
        Assert.Contains("Toggle, Leaderboard, Achievement, Share [SHARE], Like", Screen());
        Assert.DoesNotContain("Language", Screen());
    }

    [Fact]
    public void LeaderboardAndAchievementsSignInOnceThenShow()
    {
        Click("Close");
        Click("Leaderboard");
        // Sign-in is logged only for the first social button; the second button shows its page
        // without signing in again.
        Assert.Contains("> [social] signed in\n  > [social] leaderboard shown", Screen());
        Click("Achievement");
        string screen = Screen();
        Assert.Contains("> [social] achievements shown", screen);
        Assert.DoesNotContain("signed in", screen);
    }

    [Fact]
    public void LikeOpensTheStudioPage()
    {
        Click("Close");
        Click("Like");
        Assert.Contains("[app] open https://studio.example/like", Screen());
    }

    [Fact]
    public void ShareAsksForTheStoragePermissionOnceThenSharesWithAScreenshot()
    {
        Click("Close");
        Screen();
        Click("Share");
        string screen = Screen();
        Assert.Contains("[device] granted android.permission.WRITE_EXTERNAL_STORAGE", screen);
        // The share line joins the subject, the message with the download link, and the screenshot
        // path inside the test's data folder, separated by bars.
        Assert.Contains("[share] #BumbleUP | #BumbleUP is so much FUN!!!Download this amazing game! https://download.example/game | " + dataPath + "/screenshot.png", screen);
        Assert.True(System.IO.File.Exists(dataPath + "/screenshot.png"));
        Click("Share");
        // A second share must give the same screen without the permission line, so the permission
        // is asked for only once.
        Assert.Equal(screen.Replace("  > [device] granted android.permission.WRITE_EXTERNAL_STORAGE\n", ""), Screen());
    }

    [Fact]
    public void TheRatePromptComesAtTheFifthGameOverAndAfterLaterFiveGamesOn()
    {
        Play();
        for (int gameOver = 1; gameOver < 10; gameOver++)
        {
            DieOnSpike();
            // Of game overs one to nine, only the fifth shows the rate prompt; after No there, it
            // comes again at the tenth, five games later.
            Assert.Equal(gameOver == 5, Screen().Contains("Title: RATE | Description: If you like the game, would you please leave a review?"));
            if (gameOver == 5) Click("No");
            Click("Replay");
        }
        DieOnSpike();
        Assert.Contains("Title: RATE", Screen());
        Click("Yes");
        Assert.Contains("[app] open https://download.example/game", Screen());
        // After Yes, game overs eleven to fifteen show no prompt, not even the fifteenth, five
        // games after the tenth.
        for (int gameOver = 0; gameOver < 5; gameOver++)
        {
            Click("Replay");
            DieOnSpike();
            Assert.DoesNotContain("RATE", Screen());
        }
    }

    [Fact]
    public void AnInterstitialShowsAtAGameOverAfterThirtySecondsOfPlay()
    {
        Play();
        game.Tap(false);
        DieOnSpike();
        // The first game over comes well before thirty seconds of play, so no interstitial is
        // shown.
        Assert.DoesNotContain("interstitial", Screen());
        Click("Replay");
        game.Wait(31);
        DieOnSpike();
        Assert.Contains("[ads] interstitial shown", Screen());
        Click("Replay");
        // Twenty seconds plus a short death stay under thirty, so the count starts again from the
        // shown ad rather than running over all play.
        game.Wait(20);
        DieOnSpike();
        Assert.DoesNotContain("interstitial", Screen());
    }

    [Fact]
    public void EachClosedGoogleInterstitialIsReplacedByOneThatCanShowInTurn()
    {
        // With AppLovin.fill off, only the Google interstitial is left, and three shows in a row
        // mean each one closed is followed by another ready to show.
        Restart(() => AppLovin.fill = false);
        Play();
        game.Tap(false);
        DieOnSpike();
        for (int i = 0; i < 3; i++)
        {
            Click("Replay");
            game.Wait(31);
            DieOnSpike();
            Assert.Contains("[ads] interstitial shown", Screen());
        }
    }
}
