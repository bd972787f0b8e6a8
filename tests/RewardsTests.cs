/*
 * Tests for the Menu scene's reward features: the daily calendar, fortune wheel, starter pack,
 * free-coin and skipped videos, score doubler and demo reset. Each test builds the managers with
 * the SceneTest builders, then drives the scene with Host.Step and Host.Run. It moves the clock by
 * setting UnbiasedTime.Offset, which the base constructor zeroes before every test. Results are
 * read from labels and parts found by name, from the player data getters, and from the actions
 * recorded through PlayerActionTracker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RewardsTests : SceneTest
{
    /// <summary>The Menu scene's managers that the reward jobs go through, then the job's own screen.</summary>
    PlayerDataManager BuildMenu (Action screen)
    {
        // The "RewardManager" panel is made first as an inactive child of the MenuEventManager,
        // because BuildRewardScreen's component uses that menu as its panel.
        Panel (Build<MenuEventManager> ("MenuEventManager"), "RewardManager");
        Build (typeof (GameSettings), typeof (PlayerActionTracker), typeof (ServerTime), typeof (GenericPromptManager), typeof (TransitionManager));
        BuildDataManagers ();
        Build (typeof (PartyDataManager));
        BuildPlayerData ();
        BuildRewardScreen ();
        // The test's own screen is built last, so the shared managers, data managers and player
        // data it may look up already exist when it activates.
        screen ();
        return Data;
    }

    /// <summary>
    /// Returns null when no prompt is showing, so an assertion on the text also fails if the prompt
    /// never opened.
    /// </summary>
    static string Said () { return Prompt.isShown ? Prompt.messageLabel.text : null; }

    /// <summary>
    /// Parses an "h:mm:ss" label into seconds. For example "1:02:03" gives 3600 + 120 + 3 = 3723,
    /// and hours may pass 24: "48:00:00" gives 172800.
    /// </summary>
    static double Seconds (string hms)
    {
        // A non-numeric part such as "-" makes int.Parse throw. Fewer than three parts makes the
        // indexing below throw.
        var p = hms.Split (':').Select (int.Parse).ToArray ();
        return p[0] * 3600 + p[1] * 60 + p[2];
    }

    // R4: the calendar
    DailyRewardsManager Calendar ()
    {
        DailyRewardsManager calendar = null;
        BuildMenu (() => calendar = Build<DailyRewardsManager> ("DailyRewards", d =>
            Host.Set (d, "dailyRewardCardTemplate", Prefab<DailyRewardCard> ("DailyRewardCard").GetComponent<DailyRewardCard> ())));
        // Runs 1.5 seconds so the calendar has laid out its cards and timer before the test reads
        // them.
        Host.Run (1.5f);
        return calendar;
    }

    /// <summary>
    /// Day numbers are zero-based, so Card (0) carries the label "Day 1". First throws if no card
    /// has that name.
    /// </summary>
    static DailyRewardCard Card (int day) { return UnityEngine.Object.FindObjectsOfType<DailyRewardCard> ().First (c => c.name == "DailyRewardCard " + day); }

    [Fact]
    public void DailyRewardIsClaimedOnFirstDayThenCountsDownToTomorrow ()
    {
        var calendar = Calendar ();
        var data = Data;
        Assert.Equal (16, data.GetDailyRewardsData ().Count);
        Assert.True (Part (calendar, "claimButton").GetComponent<Button> ().interactable);
        Assert.Equal ("0:00:00", Label (calendar, "timerLabel"));
        Assert.Equal ("Day 1", Label (Card (0), "dayLabel"));
        Assert.Equal ("x500", Label (Card (0), "quantityLabel"));
        Assert.Equal ("x20", Label (Card (1), "quantityLabel"));
        int gold = data.GetPlayerGold ();

        // The button must lock as soon as the claim is made, before any time runs.
        calendar.ClaimRewards ();
        Assert.False (Part (calendar, "claimButton").GetComponent<Button> ().interactable);
        Host.Run (1.5f);
        Assert.Equal (gold + 500, data.GetPlayerGold ());
        Assert.Equal (1, data.GetDailyRewardsClaimed ());
        Assert.True (Part (Card (0), "tickImage").activeSelf);
        Assert.False (Part (Card (1), "tickImage").activeSelf);
        Assert.True (Part (Card (1), "tealFlash").activeSelf);
        Assert.False (Part (calendar, "claimButton").GetComponent<Button> ().interactable);
        DateTime now = UnbiasedTime.Instance.Now ();
        // The timer should show the time left until the next midnight. The range allows two
        // seconds of lag and one of rounding: at 23:00:00 the expected value is 3600, so 3598 to
        // 3601 passes.
        Assert.InRange (Seconds (Label (calendar, "timerLabel")), (now.Date.AddDays (1) - now).TotalSeconds - 2, (now.Date.AddDays (1) - now).TotalSeconds + 1);
        Assert.Contains (PlayerAction.OnClaimDailyReward, actions);
    }

    [Fact]
    public void NextDayUnlocksOnlyAfterTwentyFourHoursFromTheClaimDay ()
    {
        var calendar = Calendar ();
        calendar.ClaimRewards ();
        Host.Run (1.5f);
        DateTime now = UnbiasedTime.Instance.Now ();
        // Moves the clock to one minute before the next midnight, so the claim must still be
        // locked.
        UnbiasedTime.Offset = now.Date.AddDays (1) - now - TimeSpan.FromMinutes (1);
        Host.Run (1.1f);
        Assert.False (Part (calendar, "claimButton").GetComponent<Button> ().interactable);
        Assert.False (DailyRewardsManager.CheckIsRewardClaimable ());

        // Two more minutes puts the clock one minute past midnight, which must unlock the claim
        // and zero the timer.
        UnbiasedTime.Offset += TimeSpan.FromMinutes (2);
        Host.Run (1.1f);
        Assert.True (Part (calendar, "claimButton").GetComponent<Button> ().interactable);
        Assert.Equal ("0:00:00", Label (calendar, "timerLabel"));
    }

    [Fact]
    public void ClaimingTheSixteenthDayStartsANewSet ()
    {
        var calendar = Calendar ();
        var data = Data;
        // Fifteen days claimed means the next claim is index 15, the last of the sixteen days.
        data.SaveDailyRewardsClaimed (15);
        var hero = data.GetDailyRewardsData ()[15].heroName;
        Assert.Contains (hero, GameSettings.epicCards);
        int cards = CharacterDataManager.Instance.GetCharacterQuantity (hero.ToString ());

        calendar.ClaimRewards ();
        Host.Run (1.5f);
        Assert.Equal (cards + 8, CharacterDataManager.Instance.GetCharacterQuantity (hero.ToString ()));
        // After the last day the counter wraps to 0 while the set keeps sixteen entries.
        Assert.Equal (0, data.GetDailyRewardsClaimed ());
        Assert.Equal (16, data.GetDailyRewardsData ().Count);
        // The claim time is stored as today's date at midnight, not the current time; the range
        // allows one second.
        Assert.InRange ((data.GetLastDailyRewardsEvent () - UnbiasedTime.Instance.Now ().Date).TotalSeconds, 0, 1);
        Assert.False (Part (Card (15), "tickImage").activeSelf);
        Assert.True (Part (Card (0), "tealFlash").activeSelf);
    }

    // R5
    [Fact]
    public void FortuneWheelSpinGrantsThePrizeAndStartsTheCooldown ()
    {
        FortuneWheel wheel = null;
        FortuneWheelButton button = null;
        var menu = new GameObject ("FortuneWheel");
        // The menu root starts hidden, so the test can check that the button's click is what shows
        // it.
        menu.SetActive (false);
        var data = BuildMenu (() => {
            Build<SeasonalEventManager> ("SeasonalEventManager");
            Build<ResourcesManager> ("ResourcesManager", r => Host.Set (r, "resources", new List<GameObject> { menu }));
            // Eight item renderers are built on the wheel, and the glow check below expects
            // exactly one of them to win.
            wheel = Build<FortuneWheel> ("Wheel", w => w.itemRenderers = Enumerable.Range (0, 8).Select (i => Build<FortuneWheelItemRenderer> ("Item" + i)).ToList ());
            // Parenting the wheel under the menu root means hiding the menu also hides the wheel.
            wheel.transform.SetParent (menu.transform);
            Build<FortuneWheelManager> ("FortuneWheelManager", m => { Host.Set (m, "menuRoot", menu); Host.Set (m, "fortuneWheel", wheel); });
            button = Build<FortuneWheelButton> ("FortuneWheelButton");
        });
        // One step runs Start, so the button has read the seasonal event and set its label before
        // the asserts.
        Host.Step ();
        Assert.True (Part (button, "root").activeSelf);
        Assert.Equal ("CLAIM NOW!", Label (button, "timerLabel"));
        int gold = data.GetPlayerGold (), crystal = data.GetPlayerCrystal ();

        Part (button, "button").GetComponent<Button> ().onClick.Invoke ();
        var manager = FortuneWheelManager.Instance;
        var spin = Part (manager, "spinButton").GetComponent<Button> ();
        Assert.True (menu.activeSelf);
        Assert.True (spin.interactable);
        Assert.Equal ("x500", Label (wheel.itemRenderers[0], "itemQuantity"));

        wheel.SpinWheel ();
        // Ten seconds lets the spin play out and the prize be paid.
        Host.Run (10f);
        // Single throws unless exactly one renderer's glow is enabled.
        var won = wheel.itemRenderers.Single (r => Part (r, "glow").GetComponent<Image> ().enabled);
        // Substring(1) drops the leading "x", so "x500" becomes 500.
        int prize = int.Parse (Label (won, "itemQuantity").Substring (1));
        // The prize may be gold or crystal, so the two gains are summed and compared with it.
        Assert.Equal (prize, data.GetPlayerGold () - gold + data.GetPlayerCrystal () - crystal);
        Assert.InRange ((UnbiasedTime.Instance.Now () - data.GetLastFortuneWheelEvent ()).TotalSeconds, 0, 15);
        Assert.False (data.GetFortuneWheelFreeSpinActive ());
        Assert.False (spin.interactable);
        Assert.False (menu.activeSelf);
        // Right after the spin the button shows the cooldown just under eight hours.
        Assert.Equal ("7h 59m", Label (button, "timerLabel"));

        manager.ShowFortuneWheelMenu ();
        Assert.False (spin.interactable);
        // An eight-hour offset ends the cooldown, and reopening the menu must make the spin button
        // usable again.
        UnbiasedTime.Offset = TimeSpan.FromHours (8);
        manager.ShowFortuneWheelMenu ();
        Assert.True (spin.interactable);

        // the event ends and starts again, then the button is hidden while the wheel spins again:
        // the hidden button hears no spin
        var season = SeasonalEventManager.Instance;
        // An end date in the past ends the event; sixty seconds gives the manager time to notice
        // before it restarts.
        season.eventData.endDate = "2000-01-02";
        Host.Run (60f);
        season.eventData.endDate = "2100-01-01";
        Host.Run (60f);
        Assert.True (Part (button, "root").activeSelf);
        button.gameObject.SetActive (false);
        var log = new StringWriter ();
        var stdout = Console.Out;
        Console.SetOut (log);
        // Console output is captured during a spin while the button is inactive. The finally block
        // restores stdout even if the spin throws.
        try { wheel.SpinWheel (); Host.Run (10f); } finally { Console.SetOut (stdout); }
        Assert.DoesNotContain ("FortuneWheelButton' is inactive", log.ToString ());
    }

    [Fact]
    public void FortuneWheelButtonHidesWhenNoWheelEventRuns ()
    {
        FortuneWheelButton button = null;
        BuildMenu (() => {
            // A start date far in the future puts the event in the FUTURE state, where the
            // button's root must stay hidden.
            Build<SeasonalEventManager> ("SeasonalEventManager", s => s.eventData.startDate = "2999-01-01");
            button = Build<FortuneWheelButton> ("FortuneWheelButton");
        });
        Assert.Equal (SeasonalEventManager.EventState.FUTURE, SeasonalEventManager.Instance.state);
        Assert.False (Part (button, "root").activeSelf);
    }

    // R6
    [Fact]
    public void StarterPackCountsDownFortyEightHoursAndShowsItsContents ()
    {
        StarterPackButtonHandler handler = null;
        var data = BuildMenu (() => {
            handler = Build<StarterPackButtonHandler> ("StarterPackButton");
            Build<StarterPackManager> ("StarterPackManager", m => {
                Host.Set (m, "buttonHandler", handler);
                Host.Set (m, "starterPackCardTemplate", Prefab<StarterPackCard> ("StarterPackCard").GetComponent<StarterPackCard> ());
            });
        });
        Host.Run (1.5f);
        Assert.True (data.GetPromoBegan ());
        // Forty-eight hours is 172800 seconds; three seconds of slack covers the time already run.
        Assert.InRange (Seconds (handler.timerLabel.text), 172800 - 3, 172800);
        Assert.Equal (handler.timerLabel.text, Label (StarterPackManager.Instance, "timerLabel"));
        var cards = UnityEngine.Object.FindObjectsOfType<StarterPackCard> ();
        Assert.Equal (3, cards.Length);
        Assert.Equal ("5000", Label (cards[0], "coinQuantityLabel"));
        Assert.Equal ("100", Label (cards[1], "crystalQuantityLabel"));
        Assert.Equal ("x10", Label (cards[2], "heroQuantityLabel"));

        // Forty-nine hours passes the deadline, so the label shows "-" and the button object is
        // deactivated.
        UnbiasedTime.Offset = TimeSpan.FromHours (49);
        Host.Run (1.1f);
        Assert.Equal ("-", Label (StarterPackManager.Instance, "timerLabel"));
        Assert.False (handler.gameObject.activeSelf);
    }

    // R7
    AdsButton AdsScene ()
    {
        AdsButton ads = null;
        BuildMenu (() => ads = Build<AdsButton> ("AdsButton"));
        Host.Run (1.1f);
        return ads;
    }

    [Fact]
    public void FreeCoinsVideoGrantsCoinsThenCoolsDownForAnHour ()
    {
        var ads = AdsScene ();
        var data = Data;
        Assert.Equal ("FREE COINS", Label (ads, "timerLabel"));
        int gold = data.GetPlayerGold ();

        ads.ShowRewardedVideo ();
        Host.Run (1.1f);
        // The coin reward is checked as one of the values in GameSettings.adCoinRewards rather
        // than a fixed amount.
        Assert.Contains (data.GetPlayerGold () - gold, GameSettings.adCoinRewards);
        Assert.InRange ((UnbiasedTime.Instance.Now () - data.GetLastAdEvent ()).TotalSeconds, 0, 5);
        // The label switches to the cooldown, just under one hour.
        Assert.Equal ("0h 59m", Label (ads, "timerLabel"));
        Assert.Contains (PlayerAction.OnRewardedAds, actions);

        gold = data.GetPlayerGold ();
        // A second video during the cooldown must leave gold unchanged and show the prompt
        // instead.
        ads.ShowRewardedVideo ();
        Host.Run (1.1f);
        Assert.Equal (gold, data.GetPlayerGold ());
        Assert.Equal ("No video is available right now. Please try again later.", Said ());
    }

    [Fact]
    public void SkippedVideoGivesNothingAndSaysSo ()
    {
        var ads = AdsScene ();
        var data = Data;
        int gold = data.GetPlayerGold ();
        // The AdMob ad is marked not ready and the Advertisement result is set to Skipped, which
        // is the path this test checks.
        AdMobManager.Instance.isAdReady = false;
        Advertisement.NextResult = ShowResult.Skipped;

        ads.ShowRewardedVideo ();
        Host.Run (1.1f);
        Assert.Equal (gold, data.GetPlayerGold ());
        // A default DateTime shows that no ad time was saved.
        Assert.Equal (new DateTime (), data.GetLastAdEvent ());
        Assert.Equal ("The video was skipped, so no reward was given.", Said ());
        Assert.Contains (PlayerAction.OnSkippedAds, actions);
    }

    // R8
    [Fact]
    public void ScoreDoublerVideoSubmitsTheScoreAgainAndHides ()
    {
        ScoreDoublerButton doubler = null;
        Advertisement.Initialize ("test");
        BuildMenu (() => {
            Build<MobBossManager> ("MobBossManager");
            Build<CombatManager> ("CombatManager", c => c.score = 1200);
            doubler = Build<ScoreDoublerButton> ("ScoreDoubler");
        });
        Assert.True (doubler.root.activeSelf);

        doubler.ShowRewardedVideo ();
        // The two cloud script calls must come in this order, so the submission is the second
        // entry.
        Assert.Equal (new[] { "LogTime", "SubmitMobScore" }, PlayFabStandIn.CloudScriptCalls.Select (c => c.FunctionName));
        var submitted = PlayFabStandIn.CloudScriptCalls[1].FunctionParameter;
        // The parameter's type is not named here, so its val property is read by reflection.
        Assert.Equal (1200, submitted.GetType ().GetProperty ("val").GetValue (submitted));
        // The reported score is the doubled one: 1200 × 2 = 2400.
        Assert.Equal ("2400", reported.Single (a => a.action == PlayerAction.OnMobBossScoreDoubled).param[0]);
        Assert.False (doubler.root.activeSelf);
    }

    // R9
    [Fact]
    public void DemoResetWipesProgressAndOpensTheIntro ()
    {
        bool intro = false;
        // Loading "Intro" only sets a flag, so the test can see the scene change.
        SceneManager.Register ("Intro", () => intro = true);
        DemoResetButton reset = null;
        var data = BuildMenu (() => reset = Build<DemoResetButton> ("DemoReset"));
        // Progress, level, exp, party, loot and a hero card are seeded so the reset has something
        // to wipe.
        data.SavePlayerProgress (7, false);
        data.SavePlayerLevel (5, true);
        data.SavePlayerExp (300, true);
        PartyDataManager.Instance.SaveNewParty (new PartyData { party0 = new List<string> { "Chloe", "Buddy", "Sparky" } });
        LootDataManager.Instance.SaveNewLootData (Loot.StickyStuff, 4);
        CharacterDataManager.Instance.AddHeroCard (Google2u.CharacterNameDB.rowIds.Sparky, 5);

        reset.ResetDemo ();
        Assert.False (reset.button.interactable);
        Assert.Equal (0, data.GetPlayerProgress ());
        Assert.Equal (1, data.GetPlayerLevel ());
        Assert.Equal (0, data.GetPlayerExp ());
        // Chloe and Sparky are replaced by empty slots while Buddy stays.
        Assert.Equal (new[] { "EMPTYSLOT0", "Buddy", "EMPTYSLOT2" }, PartyDataManager.Instance.GetActivePartyData ().party0);
        Assert.False (LootDataManager.Instance.HasLoot (Loot.StickyStuff));
        Assert.False (CharacterDataManager.Instance.HasCharacter ("Sparky"));

        // The intro scene loads only after time runs, not during the reset call.
        Host.Run (1f);
        Assert.True (intro);
        // The wiped party must also reach the save file in the test's temporary data folder.
        Assert.Contains ("EMPTYSLOT0", File.ReadAllText (Path.Combine (path, "PartySaveData")));
    }
}
