/*
 * Moves rubies, the vc balance, in and out through the free and paid wheels, the character shelf,
 * the menu offers and market purchases, checking Store balances and purchase flags next to the
 * screen. Store.Give and Store.Take set up balances and owned items directly, before or between
 * clicks. A wheel's result is checked against its geometry: UnderHook picks the parts lying under
 * the hook once the wheel stops, and the amount paid has to match one of them. Market.answersPaid
 * and the ad fill flags set how purchases and videos answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>Rubies in and out: the two wheels, the character store, the offers, the market and restore.</summary>
public class StoreTests : GameTest
{
    [Fact]
    public void TheFreeWheelSpinsAndPaysTheValueItStopsOn()
    {
        Click("Close");
        Click("Fortune");
        Click("Rotate");
        Assert.DoesNotContain("Rotate", Screen());
        // Rotate disappears once clicked, and the wheel's rigid body turns faster than one radian
        // per second.
        Assert.True(Fortune.Instance.GetComponentInChildren<Rigidbody>().angularVelocity.magnitude > 1, "the wheel spins");
        game.Wait(8);
        // Eight seconds let the wheel stop, and the balance must equal the sprite name of a value
        // part under the hook.
        Assert.Contains(Store.GetBalance("vc").ToString(), UnderHook(Fortune.Instance.transform.Find("Wheel/WheelParts"), Fortune.Instance.transform.Find("Hook").position)
            .Select(part => part.Find("Value").GetComponent<SpriteRenderer>().sprite.name));
        string screen = Screen();
        Assert.Contains("Description: YOU WON | RubyCount: " + Store.GetBalance("vc"), screen);
        Assert.Contains("buttons: Rotate, WatchAd, Spin, Back", screen);
        // The balance started at 0, so it is the win, and every win must be at least 5.
        Assert.True(Store.GetBalance("vc") >= 5);
    }

    [Fact]
    public void TheWheelOffersAVideoOnlyWhenOneIsReadyAndAdsAreNotRemoved()
    {
        Store.Give(".removead", 1);
        Click("Close");
        Click("Fortune");
        Assert.DoesNotContain("WatchAd", Screen());

        // The item is taken back before the restart, so the second case hides WatchAd only because
        // no video is ready.
        Store.Take(".removead", 1);
        Restart(() => AppLovin.fill = AdRequest.fill = false);
        Click("Fortune");
        Assert.DoesNotContain("WatchAd", Screen());
    }

    [Fact]
    public void WatchingAVideoGivesTwentyFiveRubies()
    {
        Click("Close");
        Click("Fortune");
        Click("WatchAd");
        string screen = Screen();
        Assert.Contains("Description: YOU WON | RubyCount: 25", screen);
        Assert.Contains("[ads] video shown", screen);
        // A watched video shows the win pop-up and pays exactly 25 from a zero balance.
        Assert.Equal(25, Store.GetBalance("vc"));

        Restart(() => { AppLovin.fill = false; RewardBasedVideoAd.closedEarly = true; });
        Click("Fortune");
        Click("WatchAd");
        Assert.DoesNotContain("YOU WON", Screen());
        // A video closed early pays nothing; the balance stays at the first run's 25, which the
        // restart keeps.
        Assert.Equal(25, Store.GetBalance("vc"));
    }

    [Fact]
    public void ThePaidWheelTakesAHundredRubiesPaysItsCellAndSpinsAgain()
    {
        Click("Close");
        Store.Give("vc", 99);
        Click("Fortune");
        Click("Spin");
        Assert.Contains("[animation] NotEnough: isTrigger", Screen());
        // At 99 rubies Spin is refused with the NotEnough trigger and nothing is taken.
        Assert.Equal(99, Store.GetBalance("vc"));

        Store.Give("vc", 101);
        Click("Spin");
        // 99 plus 101 makes 200, and the spin takes 100, leaving 100 before the result.
        Assert.Contains("Balance: 100", Screen());
        Assert.NotEqual(0, FortuneWheel.Instance.rb.angularVelocity);
        game.Wait(10);
        // Whatever the balance holds above 100 after the spin is the win.
        int won = Store.GetBalance("vc") - 100;
        // The hook is the wheel's box collider offset turned into world space.
        Vector3 hook = FortuneWheel.Instance.transform.TransformPoint(FortuneWheel.Instance.GetComponent<BoxCollider2D>().offset);
        Assert.Contains(won, UnderHook(FortuneWheel.Instance.rb.transform, hook).Select(cell => (int)cell.GetComponent<FourtuneWheelPart>().value));
        string screen = Screen();
        Assert.Contains("Result: " + won, screen);
        Assert.Contains("[analytics] fortune_wheel_ended " + won, screen);

        // Taking everything above 100 leaves exactly the price, so SpinAgain hides the result
        // panel and brings the balance to 0.
        Store.Take("vc", Store.GetBalance("vc") - 100);
        Click("SpinAgain");
        Assert.False(FortuneWheel.Instance.UIResultPanel.gameObject.activeSelf);
        Assert.Equal(0, Store.GetBalance("vc"));
        game.Wait(10);
        Store.Take("vc", Store.GetBalance("vc"));
        // With the balance emptied after the second spin, SpinAgain is refused with the same
        // trigger.
        Click("SpinAgain");
        Assert.Contains("[animation] NotEnough: isTrigger", Screen());
    }

    /// <summary>The parts of a wheel that stopped touching its hook (each half a unit wide).</summary>
    static IEnumerable<Transform> UnderHook(Transform parts, Vector3 hook)
    {
        // Both axes must lie within half a unit, so a part 0.3 to the left and 0.4 above the hook
        // counts, and one 0.6 away on either axis does not.
        return parts.Cast<Transform>().Where(part => Mathf.Abs(part.position.x - hook.x) < 0.5f && Mathf.Abs(part.position.y - hook.y) < 0.5f);
    }

    [Fact]
    public void TheStoreSellsLockedCharactersForAHundredRubiesAndEquipsOwnedOnes()
    {
        Click("Close");
        Click("Purchase");
        Click("char1");
        string screen = Screen();
        Assert.Contains("[animation] NotEnough: TriggerNotEnoughCurrency", screen);
        // char1 is locked and 0 rubies cannot pay for it, so the shelf shows char0 selected and
        // the rest locked.
        Assert.Contains("shelf: char0 (selected) char1 (locked) char2 (locked) char3 (locked)", screen);

        Store.Give("vc", 150);
        Click("char1");
        // 150 less the price of 100 leaves 50; the purchase also selects char1 and sets the
        // player's character flag.
        Assert.Contains("Balance: 50", Screen());
        Assert.Contains("shelf: char0 char1 (selected) char2 (locked)", Screen());
        Assert.True(PlayerView.Instance.isCharacter);
        Click("char0");
        // Choosing a character already owned costs nothing and only moves the selection.
        Assert.Contains("Balance: 50", Screen());
        Assert.Contains("char0 (selected) char1 char2 (locked)", Screen());
        Click("char1");

        Restart();
        Click("Purchase");
        // char1 was selected again before the restart, and the selection is kept on the next run.
        Assert.Contains("char0 char1 (selected)", Screen());
    }

    [Fact]
    public void ThePreviewTurnsTheSelectedCharacter()
    {
        Transform character = CharacterRotation.Instance.characterTransform;
        Quaternion before = character.rotation;
        game.Wait(0.9f);
        // In 0.9 seconds the preview turns 90 degrees around y, about 100 degrees a second; the
        // comparer allows a summed difference under 0.01.
        Assert.Equal(Quaternion.Euler(0, 90, 0) * before, character.rotation, (a, b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.w - b.w) < 0.01f);
    }

    [Fact]
    public void WithAHundredRubiesTheMenuOffersARandomCharacter()
    {
        Click("Close");
        Store.Give("char1", 1);
        Store.Give("char3", 1);
        Store.Give("vc", 99);
        // At 99 rubies the offer is missing; at 200 it shows, and the unlock costs 100.
        Assert.DoesNotContain("UnlockCharacter", Screen());
        Store.Give("vc", 101);
        Click("UnlockCharacter");
        string screen = Screen();
        // char0 is owned from the start and char1 and char3 were given, so char2 is the only
        // character the random pick can unlock.
        Assert.Contains("Description: UNLOCKED! | Character: (char2)", screen);
        Assert.DoesNotContain("UnlockCharacter", screen);
        Assert.Equal(100, Store.GetBalance("vc"));
        Assert.True(Store.IsPurchased("char2"));
    }

    [Fact]
    public void TheFreeGiftIsOfferedTheFirstTimeThenEverySixHours()
    {
        Click("Close");
        // Pressed without the half second a click waits, so OK comes while the pop-up fades in.
        game.Buttons().First(b => b.name == "FreeGift").onClick.Invoke();
        // The first gift is offered at once and pays 25.
        Assert.Contains("RubyCount: 25", Screen());
        Click("Ok");
        game.Wait(0.2f);
        Assert.False(Notification.isOpened, "OK closes the pop-up while it still fades in");
        Assert.Equal(25, Store.GetBalance("vc"));
        Assert.DoesNotContain("FreeGift", Screen());

        // 5.9 hours ago is under the six-hour gap, so no gift; six hours ago makes it due again,
        // and taking it pays another 25 and hides it on the next run.
        SaveOfferTime(DateTime.Now.AddHours(-5.9));
        Restart();
        Assert.DoesNotContain("FreeGift", Screen());
        SaveOfferTime(DateTime.Now.AddHours(-6));
        Restart();
        Click("FreeGift");
        Assert.Equal(50, Store.GetBalance("vc"));
        Restart();
        Assert.DoesNotContain("FreeGift", Screen());
    }

    static void SaveOfferTime(DateTime time)
    {
        // The time is stored as year, month, day, hour, minute and second joined by underscores,
        // in local time and without zero padding.
        PlayerPrefs.SetString("DAILY_OFFER_TIME", time.Year + "_" + time.Month + "_" + time.Day + "_" + time.Hour + "_" + time.Minute + "_" + time.Second);
    }

    [Fact]
    public void UnpaidMarketPurchasesEndInAnErrorPopUp()
    {
        Click("Close");
        Click("Toggle");
        Click("RemoveAd");
        // Without Market.answersPaid the purchase fails: the error pop-up shows, the progress bar
        // is hidden and the item is not owned.
        Assert.Contains("Title: OOPS! | Description: There was a problem during purchase! Please try again.", Screen());
        Assert.False(Notification.Instance.UIParentProgressBar.activeSelf);
        Assert.False(Store.IsPurchased(".removead"));
    }

    [Fact]
    public void PaidMarketPurchasesRemoveTheAdsAndGiveAThousandRubies()
    {
        Market.answersPaid = true;
        Click("Close");
        Click("Toggle");
        Click("RemoveAd");
        string screen = Screen();
        // A paid .removead hides the banner and the RemoveAd button, and the loading bar is scaled
        // to zero.
        Assert.Contains("Description: Removed all ADS!!", screen);
        Assert.Contains("[ads] banner hidden", screen);
        Assert.DoesNotContain("RemoveAd", screen);
        Assert.Equal(Vector3.zero, Notification.Instance.UIProgressBarLoading.transform.localScale);
        Click("Ok");
        Click("Purchase");
        Click("BuyRubies");
        Assert.Contains("Description: Successfully Purchased", Screen());
        // BuyRubies pays 1000 onto a zero balance.
        Assert.Equal(1000, Store.GetBalance("vc"));
        Click("Ok");
        Click("Back");
        Click("Play");
        // After 31 seconds an interstitial would be due, yet no ad line is logged because ads are
        // removed.
        game.Wait(31);
        DieOnSpike();
        Assert.DoesNotContain("[ads]", Screen());
    }

    [Fact]
    public void RestoreGivesBackWhatTheMarketWasPaidFor()
    {
        Market.answersPaid = true;
        Click("Close");
        Click("Toggle");
        Click("RemoveAd");
        Click("Ok");
        // The item is taken from the Soomla inventory directly, so only Restore can make it owned
        // again.
        StoreInventory.TakeItem(".removead", 1);
        Click("Purchase");
        Click("Restore");
        Assert.Contains("Description: Restored all items!", Screen());
        Assert.True(Store.IsPurchased(".removead"));
    }
}
