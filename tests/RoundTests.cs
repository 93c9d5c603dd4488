/*
 * Plays rounds through taps, waits and placed items, and reads the player, camera, obstacle, pool
 * and score state next to the screen text. PutAhead shows a chosen item on the next stair, at the
 * spot where a tap to that side lands, so the next Tap decides whether the player meets it;
 * Tap(true) goes left. DieOnSpike ends a round whenever a test needs the game-over page. Restart
 * with a set-up action changes the ad fill flags, or makes the video close early, before the
 * program starts again.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The round: climbing, items, hazards, game over, revive, the bonus round, replay, pause and the tutorial.</summary>
public class RoundTests : GameTest
{
    [Fact]
    public void TapsClimbAndScoreWhileObstaclesComeDownAndTheCameraFollows()
    {
        Play();
        float cameraHeight = CameraView.mainCamera.transform.position.y;
        // One left tap and two right taps from the middle put the player at x 1, three stairs up
        // and three forward, and each tap scores one.
        game.Tap(true);
        game.Tap(false);
        game.Tap(false);
        Assert.Contains("Score: 3", Screen());
        Assert.Equal(new Vector3(1, 3, 3), PlayerView.Instance.transform.position);
        game.Wait(2);
        // The obstacle list is read only after two seconds of play, since First throws on an empty
        // list.
        Obstacle obstacle = ObstacleController.Instance.obstacleList.First();
        Vector3 position = obstacle.mesh.transform.position;
        game.Wait(1);
        Assert.True(obstacle.mesh.transform.position.z < position.z, "the obstacle comes down the stairs");
        Assert.True(CameraView.mainCamera.transform.position.y > cameraHeight + 2.5f, "the camera follows the player up");
        // The power item taken by the next left tap carries the climb below through obstacles,
        // because power mode breaks an obstacle on a hit.
        PutAhead(p => p.powerObject, true);
        // Stairs 4 to 14 alternate, left on even and right on odd numbers, so the player zigzags
        // and ends on stair 14.
        for (int stair = 4; stair <= 14; stair++) game.Tap(stair % 2 == 0);
        // Twelve stairs are laid at the start; the ones above are those that fell, moved to the top.
        string screen = Screen();
        Assert.Contains("world: player on stair 14", screen);
        Assert.Contains("[17:", screen);
    }

    [Fact]
    public void RubiesShieldsAndPowerAreTakenFromTheStairs()
    {
        Play();
        GameObject ruby = PutAhead(p => p.rubyObject);
        game.Tap(false);
        // The right tap collects the ruby: the ruby is hidden, the vc balance rises by one and a
        // text marker shows from the ruby text pool.
        Assert.False(ruby.activeSelf);
        Assert.Equal(1, Store.GetBalance("vc"));
        Assert.True(RubyTextController.Instance.pool.GetComponentsInChildren<TextMesh>().Any(), "a +1 marker shows");
        GameObject shield = PutAhead(p => p.shieldObject, true);
        game.Tap(true);
        Assert.True(PlayerView.Instance.isInShieldMode);
        Assert.False(shield.activeSelf);
        GameObject power = PutAhead(p => p.powerObject);
        game.Tap(false);
        Assert.True(PlayerView.Instance.isInPowerMode);
        Assert.False(power.activeSelf);
        // Power mode lasts between 4.5 and 5 seconds from pickup: it is still on after 4.5 seconds
        // and off after 5.
        game.Wait(4.5f);
        Assert.True(PlayerView.Instance.isInPowerMode);
        game.Wait(0.5f);
        Assert.False(PlayerView.Instance.isInPowerMode);
    }

    [Fact]
    public void AHitSpendsTheShieldAndBreaksTheObstacleInPowerMode()
    {
        Play();
        PutAhead(p => p.shieldObject);
        game.Tap(false);
        PutAhead(p => p.bladeObject, true);
        game.Tap(true);
        // With a shield, hitting the blade spends the shield and the round goes on.
        Assert.False(PlayerView.Instance.isInShieldMode);
        Assert.True(GlobalData.isInGamePlay);

        PutAhead(p => p.powerObject);
        game.Tap(false);
        Obstacle obstacle = ObstacleController.Instance.obstacleList.First();
        // Moving the first obstacle onto the player forces a hit within the next tenth of a
        // second; in power mode the obstacle leaves the list and its pooled object goes inactive
        // while play continues.
        obstacle.mesh.transform.position = PlayerView.Instance.transform.position;
        game.Wait(0.1f);
        Assert.DoesNotContain(obstacle, ObstacleController.Instance.obstacleList);
        Assert.False(ObstacleController.Instance.pool.ActiveSelfInScope(obstacle.gameObject));
        Assert.True(GlobalData.isInGamePlay);
    }

    [Fact]
    public void ObstaclesLasersBladesAndSpikesEndTheRoundWithTheScoreAndBestOnTheGameOverPage()
    {
        Play();
        Assert.False(SoundManager.Instance.spike.isPlaying);
        // The spike sits on the left of stair one, so the right tap passes it; after half a second
        // its sound plays as it rises.
        PutAhead(p => p.spikeObject, true);
        game.Wait(0.5f);
        Assert.True(SoundManager.Instance.spike.isPlaying, "a spike sounds as it rises");
        game.Tap(false);
        game.Tap(true);
        DieOnSpike();
        Assert.Equal("GameOver", game.Page);
        // Score 2 comes from the two safe taps, and the tap onto the spike adds nothing; best
        // stays 2 through the three later rounds, which all score less.
        Assert.Contains("Score: 2 | best: BEST | Best: 2", Screen());

        Click("Replay");
        // A left tap onto the laser ends the next round at score 0.
        PutAhead(p => p.laserObject, true);
        game.Tap(true);
        game.Wait(1.5f);
        Assert.Contains("Score: 0 | best: BEST | Best: 2", Screen());

        Click("Replay");
        // A right tap scores 1, and then the blade on the next right stair ends the round.
        game.Tap(false);
        PutAhead(p => p.bladeObject);
        game.Tap(false);
        game.Wait(1.5f);
        Assert.Contains("Score: 1 | best: BEST | Best: 2", Screen());

        Click("Replay");
        game.Tap(true);
        game.Wait(1.5f);
        // After one tap the first obstacle is moved onto the player, which ends the round without
        // power mode.
        ObstacleController.Instance.obstacleList.First().mesh.transform.position = PlayerView.Instance.transform.position;
        game.Wait(1.5f);
        Assert.Equal("GameOver", game.Page);
        // BEST_SCORE in the preferences holds 2, the best of all four rounds.
        Assert.Equal(2, PlayerPrefs.GetInt("BEST_SCORE"));
    }

    [Fact]
    public void ReviveWatchesAVideoAndGoesOnFromTheLastScore()
    {
        Play();
        game.Tap(false);
        game.Tap(false);
        DieOnSpike();
        Click("Revive");
        Assert.Contains("[ads] video shown", Screen());
        Assert.Equal("GamePlay", game.Page);
        // The watched video returns to play with the score kept at 2, and the next tap counts on
        // to 3.
        Assert.Contains("Score: 2", Screen());
        game.Tap(true);
        Assert.Contains("Score: 3", Screen());

        // With AppLovin.fill off and the rewarded video closed early, no reward is earned and the
        // game-over page stays.
        Restart(() => { AppLovin.fill = false; RewardBasedVideoAd.closedEarly = true; });
        Play();
        DieOnSpike();
        Click("Revive");
        Assert.Equal("GameOver", game.Page);
    }

    [Fact]
    public void ReviveIsOfferedOnlyWithAVideoReadyAdsNotRemovedAndNotAfterARevive()
    {
        // With both fill flags off no video is ready, so Revive is not offered.
        Restart(() => AppLovin.fill = AdRequest.fill = false);
        Play();
        DieOnSpike();
        Assert.DoesNotContain("Revive", Screen());

        Restart();
        Play();
        DieOnSpike();
        Click("Revive");
        // The game over right after a revive offers no Revive, and the next round, started by
        // Replay, offers it again.
        DieOnSpike();
        Assert.DoesNotContain("Revive", Screen());
        Click("Replay");
        DieOnSpike();
        Assert.Contains("Revive", Screen());

        // Owning .removead hides Revive even with a video ready; given mid-session, it counts from
        // the next game over.
        Store.Give(".removead", 1);
        Click("Replay");
        DieOnSpike();
        Assert.DoesNotContain("Revive", Screen());
    }

    [Fact]
    public void TheTenthGameOverOffersABonusRoundOfRubiesAgainstTheTimer()
    {
        // The counter is set to 8, so the first game over here is the ninth, without Bonus, and
        // the second is the tenth, with it.
        ScoreManager.gameCounter = 8;
        Play();
        DieOnSpike();
        Assert.DoesNotContain("Bonus", Screen());
        Click("Replay");
        DieOnSpike();
        Click("Bonus");
        Assert.True(UIGamePlay.Instance.GetComponentInChildren<Timer>() != null, "the timer runs in a bonus round");
        // Every stair found under the pool shows its ruby in the bonus round.
        Assert.All(GameManager.Instance.platformPool.GetComponentsInChildren<PlatformView>(), p => Assert.True(p.rubyObject.activeSelf));
        PutAhead(p => p.rubyObject);
        game.Tap(false);
        PutAhead(p => p.rubyObject);
        game.Tap(false);
        // By five seconds the timer has ended, and the two rubies taken are shown and added to the
        // balance.
        game.Wait(5);
        Assert.Contains("Description: YOU WON | RubyCount: 2", Screen());
        Assert.Equal(2, Store.GetBalance("vc"));
        Click("Ok");
        game.Wait(1);
        Assert.Equal("Menu", game.Page);
        // Claiming the bonus returns to the menu and resets gameCounter to 0, so the count to the
        // next bonus starts again.
        Assert.Equal(0, ScoreManager.gameCounter);
    }

    [Fact]
    public void ReplayStartsARoundAtOnceAndHomeGoesToTheMenu()
    {
        Play();
        game.Tap(false);
        game.Tap(true);
        game.Tap(false);
        DieOnSpike();
        Click("Replay");
        Assert.Equal("GamePlay", game.Page);
        Assert.Contains("Score: 0", Screen());
        // Replay goes straight to GamePlay at score 0, no stair carries a collider, and no timer
        // exists outside a bonus round.
        Assert.All(GameManager.Instance.platformPool.GetComponentsInChildren<PlatformView>(), stair => Assert.Empty(stair.GetComponentsInChildren<Collider>()));
        Assert.True(UIGamePlay.Instance.GetComponentInChildren<Timer>() == null, "no timer outside a bonus round");
        DieOnSpike();
        // Home from the game-over page reaches the menu at once, whereas Home from the pause page
        // below is given a second.
        Click("Home");
        Assert.Equal("Menu", game.Page);
    }

    [Fact]
    public void TheRoundPausesFromTheButtonTheBackKeyAndTheBackground()
    {
        Play();
        game.Tap(false);
        Click("Pause");
        Assert.Contains("Title: PAUSED", Screen());
        // Pausing sets timeScale to 0, and Ok sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Click("Ok");
        Assert.Equal(1, Time.timeScale);
        // In play Back opens the pause page, and a second Back closes it again.
        game.Back();
        Assert.Contains("Title: PAUSED", Screen());
        game.Back();
        Assert.Equal(1, Time.timeScale);
        // Going to the background pauses as well; Home from there reaches the menu with timeScale
        // back at 1, and Back on the menu then asks to exit.
        game.Background();
        Assert.True(GlobalData.isInPause);
        Click("Home");
        game.Wait(1);
        Assert.Equal("Menu", game.Page);
        Assert.Equal(1, Time.timeScale);
        game.Back();
        Assert.Contains("Title: EXIT", Screen());
    }

    [Fact]
    public void TheFirstRoundShowsTheHintsUntilTheFirstTap()
    {
        Play();
        Assert.Contains("tutorial: TUTORIAL", Screen());
        game.Back();
        // In the first round Back does not pause; the TUTORIAL and TAP hints take turns, TAP after
        // a tenth of a second and TUTORIAL again a second later.
        Assert.False(GlobalData.isInPause, "the tutorial is not paused by the back key");
        game.Wait(0.1f);
        string screen = Screen();
        Assert.Contains("tap: TAP", screen);
        Assert.DoesNotContain("TUTORIAL", screen);
        game.Wait(1);
        Assert.Contains("tutorial: TUTORIAL", Screen());
        game.Tap(true);
        game.Wait(1);
        screen = Screen();
        // After the first tap neither hint shows, and a replayed round starts without them.
        Assert.DoesNotContain("TUTORIAL", screen);
        Assert.DoesNotContain("TAP", screen);
        DieOnSpike();
        Click("Replay");
        Assert.DoesNotContain("TUTORIAL", Screen());
    }
}
