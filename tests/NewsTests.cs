/*
 * Builds the Menu and Game scenes in code and drives the news bulletin, the Mob Boss event and the
 * end-of-level screens through them. Each test seeds title news, title data, leaderboards or
 * statistics in PlayFabStandIn, calls StartGame, then acts through button onClick handlers or
 * manager calls and checks labels, menu activity and saved player data. Play hands a LevelData to
 * GameManager, moves TransitionManager to the Game scene and returns the EndGameManager found
 * there, so the results tests read that scene's labels. Cloud Script calls are recorded in order,
 * and Param reads one named argument back by call index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google2u;
using PathologicalGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NewsTests : SceneTest
{
    /// <summary>
    /// Every test starts at app version 1.0.0, which meets BossEvent's default minAppVersion, so a
    /// default event reads as Active; the outdated case raises minAppVersion to 1.2.0 instead.
    /// </summary>
    public NewsTests () { Application.version = "1.0.0"; }

    static GameObject[] Objects (string name, int n, bool active = true)
    {
        // Names carry the index, so Objects ("Star", 3, false) gives Star0, Star1 and Star2, all
        // inactive.
        return Enumerable.Range (0, n).Select (i => { var o = new GameObject (name + i); o.SetActive (active); return o; }).ToArray ();
    }

    // A button the code hides through its parent sits in a row of its own, as in the scene.
    static void InRow (Component c)
    {
        // The row takes the button's old parent and the button moves under it, so deactivating the
        // row hides only this button, as the bulletin test checks through
        // infoButton.transform.parent.
        var row = new GameObject (c.name + "Row");
        row.transform.SetParent (c.transform.parent);
        c.transform.SetParent (row.transform);
    }

    /// <summary>
    /// What both scenes hold: the managers, the menus under MenuEventManager and the reward screen.
    /// MobBossManager sits on the persistent PlayFab object, as it listens to its login.
    /// </summary>
    void Common (params string[] menuNames)
    {
        var manager = Build<MenuEventManager> ("MenuEventManager");
        // RewardManager is appended to every scene's list, so both scenes hold the reward panel
        // that the claim tests expect to open.
        foreach (var n in menuNames.Append ("RewardManager")) Panel (manager, n);
        Build<PlayFabManager> ("PlayFab", p => p.gameObject.AddComponent<MobBossManager> ());
        Build (typeof (GameSettings), typeof (GameConfig), typeof (PlayerActionTracker), typeof (GameManager), typeof (ServerTime),
            typeof (BusyScreen), typeof (GenericPromptManager), typeof (StaminaManager), typeof (DialogMenu), typeof (DialogTriggerManager),
            typeof (DominationEventManager), typeof (SpecialEventManager));
        BuildDataManagers ();
        Build (typeof (PartyDataManager), typeof (LevelUpManager), typeof (TransitionManager));
        BuildPlayerData ();
        BuildRewardScreen ();
    }

    void BuildMenu ()
    {
        Common ("BulletinMenu", "MobBossMenu");
        Build<BulletinManager> ("Bulletin", b => {
            // The first news item has an info button and the second has none, which is only
            // visible because the button's row, not the button, is what gets hidden.
            InRow (b.infoButton);
            // The template carries a SubcontentRenderer, so the pooled subcontents the bulletin
            // test reads expose bodyLabel, topMargin and image.
            Host.Wire (b.subcontentTemplate.AddComponent<SubcontentRenderer> ());
        });
        Build<MobBossMenu> ("MobBossScreen", m => {
            InRow (m.playButton);
            Host.Wire (m.prizeTemplate.AddComponent<PrizeTier> ());
        });
        Build<EventCombatSetupManager> ("EventCombatSetupManager");
    }

    void BuildGame ()
    {
        Common ("VictoryMenu", "DefeatMenu", "EndlessResultsMenu", "MobBossResultsMenu");
        PoolManager.Pools.Create ("Effects").AddPrefab (Host.Prefab ("HealEffect"));
        var team = Build<BattleTeamManager> ("BattleTeam");
        // Three pods at 100 hp each give the team 300 health: the revive test expects exactly 300
        // back, and UpdateHealth (-1000) is more than the whole team has.
        for (int i = 0; i < 3; i++) {
            var pod = Build<WarPod> ("Pod" + i);
            pod.InitializeStats (new Character { hp = 100 }, 1);
            team.warPods.Add (pod);
        }
        Build<HealthMeterManager> ("HealthMeter");
        // The level data is read from GameManager when the Game scene is built, so Play must call
        // SetLevelData before the transition; the play test then finds the boss level here.
        Build<SpawnManager> ("SpawnManager", s => s.levelData = GameManager.Instance.GetCurrentLevelData ());
        Build<CombatManager> ("CombatManager");
        var chapter = ScriptableObject.CreateInstance<ChapterData> ();
        // One chapter of ten empty levels; the campaign level indices 3 and 5 used below fall
        // inside it.
        chapter.levels = Enumerable.Range (0, 10).Select (i => ScriptableObject.CreateInstance<LevelData> ()).ToList ();
        Build<ChapterManager> ("ChapterManager", c => Host.Set (c, "chapters", new List<ChapterData> { chapter }));
        Build<QuickLootRewardDataManager> ("QuickLootRewardDataManager");
        Build<QuickLootTimeDataManager> ("QuickLootTimeDataManager");
        Build<TimeDilationManager> ("TimeDilationManager");
        Build<TurnAnnouncerManager> ("TurnAnnouncerManager");
        Build<EndGameManager> ("EndGame", e => {
            // Stars start hidden and gray stars shown, so the victory test can tell how many stars
            // the result switched on.
            e.stars = Objects ("Star", 3, false);
            e.grayStars = Objects ("GrayStar", 3);
            e.difficultyLabels = Objects ("Difficulty", 3, false);
        });
    }

    void StartGame ()
    {
        Load (BuildMenu, BuildGame);
    }

    EndGameManager Play (LevelData l)
    {
        GameManager.Instance.SetLevelData (l);
        // The returned instance belongs to the Game scene just entered, which is why a retry is
        // expected to produce a different EndGameManager.
        TransitionManager.Instance.TransitionOut ("Game");
        Host.Run (0.5f);
        return EndGameManager.Instance;
    }

    static LevelData Level (string name, LevelType type, GamePlayType play, int levelIndex, bool hasEnemies = true)
    {
        var l = ScriptableObject.CreateInstance<LevelData> ();
        l.name = name;
        l.levelType = type;
        l.gamePlayType = play;
        l.levelIndex = levelIndex;
        // A cost of 5 is what the defeat page shows as "x5" and what a retry takes from stamina.
        l.staminaCost = 5;
        // Without enemies the spawn list is empty; levels that keep their single wave-1 spawn are
        // ended by the tests lowering health themselves.
        l.spawnDatas = hasEnemies ? new List<SpawnData> { new SpawnData { wave = 1 } } : new List<SpawnData> ();
        l.hasFirstWinRewards = true;
        // The 30-crystal first win is what the victory test sees after the first campaign win, and
        // an event level's first win brings it to 60.
        l.firstWinRewards = new List<Reward> { new Reward (RewardType.CRYSTAL, 30) };
        l.rewards = new List<Reward> { new Reward (RewardType.CRYSTAL, 5) };
        return l;
    }


    static TitleNewsItem News (string title, double hoursAgo, Func<NewsPacket, NewsPacket> set = null)
    {
        // days = 1 gives each item a 24-hour window; a negative hoursAgo puts the timestamp in the
        // future, so News ("Not yet", -5) is five hours ahead and News ("Retracted", 25) is an
        // hour past its window.
        var p = new NewsPacket { days = 1, hasTitle = true, titleLabel = new List<string> { title } };
        return new TitleNewsItem { Title = title, Timestamp = DateTime.UtcNow.AddHours (-hoursAgo),
            Body = JsonUtility.ToJson (set == null ? p : set (p)) };
    }

    static NewsPacket Filter (NewsPacket p, VersionFilterType filter, string version)
    {
        p.filterDelivery = filter;
        // Both lists hold the same single version, so one packet serves either filter type;
        // filterDelivery decides which list applies: targeting "0.1" hides the item, targeting the
        // current version shows it, and excluding the current version hides it.
        p.includeVersion = p.excludeVersion = new List<string> { version };
        return p;
    }

    static LevelData BossEvent (string boss, DateTime end, string minVersion = "1.0.0", bool active = true)
    {
        var l = Level (boss, LevelType.Event, GamePlayType.MobBossEndless, 0);
        // The level is registered at the same path the title data names in levelPath, so the
        // manager resolves it to this exact object, as Assert.Same checks.
        Host.Asset ("LevelData/MobBoss/" + boss, l);
        // Calling BossEvent again overwrites this one title-data entry, so the next
        // CheckEventState or menu load reads the new event.
        PlayFabStandIn.TitleData["MobBossEventData"] = JsonUtility.ToJson (new MobBossData {
            eventActive = active, minAppVersion = minVersion, bossName = boss, endDate = TimeTools.ConvertDateTimeToString (end),
            levelPath = "LevelData/MobBoss/" + boss, rewardList = new List<MobBossData.Prize> {
                new MobBossData.Prize { threshold = 1000, reward = new Reward (RewardType.COIN, 500) },
                new MobBossData.Prize { threshold = 50000, reward = new Reward (RewardType.CRYSTAL, 50) } } });
        PlayFabStandIn.Leaderboards["MobTotalScore"] = new List<PlayerLeaderboardEntry> { new PlayerLeaderboardEntry { StatValue = 25000 } };
        return l;
    }

    static object Param (int call, string name)
    {
        var p = PlayFabStandIn.CloudScriptCalls[call].FunctionParameter;
        // GetProperty works on the runtime type of FunctionParameter, so any argument object can
        // be read; an unknown name returns null and the GetValue call then throws.
        return p.GetType ().GetProperty (name).GetValue (p);
    }

    // N1
    [Fact]
    public void NewsIsFetchedOnEnteringTheMenuRenderedAndPagedThrough ()
    {
        StartGame ();
        // Progress is raised to GameSettings.allowEventAtProgress before the menu reloads; this
        // test expects the automatic fetch only from that point on.
        Data.SavePlayerProgress (GameSettings.allowEventAtProgress, false);
        PlayFabStandIn.TitleNews.Add (News ("Big Update", 1, p => {
            p.isExpandable = true;
            p.expandThreshold = 50;
            p.hasInfoButton = true;
            p.linkMode = LinkMode.WebLink;
            p.infoButtonLink = "https://example.com/news";
            p.subcontents = new List<SubContent> { new SubContent (ImageLoadType.Path, false, null, 0, 0, 0, 32,
                TextAnchor.MiddleCenter, new List<string> { "New heroes!" }, 20, 0) };
            return p;
        }));
        PlayFabStandIn.TitleNews.Add (News ("Mob Boss", 2));
        // Items page newest first: Big Update (1 hour ago), then Mob Boss (2 hours), then Same
        // time, which has Mob Boss's timestamp and is expected after it.
        var sameTime = News ("Same time", 0);
        sameTime.Timestamp = PlayFabStandIn.TitleNews[1].Timestamp;
        PlayFabStandIn.TitleNews.Add (sameTime);

        SceneManager.LoadScene ("Menu");   // back from a battle
        var b = BulletinManager.Instance;
        Host.Step ();
        Assert.True (Menu ("BulletinMenu").activeSelf);
        // The fetch time is stored here, and that stored time is what stops the second reload at
        // the end from opening the bulletin.
        Assert.True (PlayerPrefs.HasKey ("LastBulletinFetch"));
        Assert.Equal ("Big Update", b.titleLabel.text);
        // The first item has one SubContent, so exactly one pooled entry is expected; its font
        // size 32 and top margin 20 are the values given to the SubContent constructor above.
        var sub = b.pooledSubContents.Single ();
        Assert.Equal ("New heroes!", sub.bodyLabel.text);
        Assert.Equal (32, sub.bodyLabel.fontSize);
        Assert.Equal (TextAnchor.MiddleCenter, sub.bodyLabel.alignment);
        Assert.Equal (20f, sub.topMargin.preferredHeight);
        Assert.False (sub.image.gameObject.activeSelf);

        // 80 is past the packet's expandThreshold of 50, so after the scroll event and a second
        // the content panel's top anchor is expected at 0.88.
        b.subContentRoot.anchoredPosition = new Vector2 (0, 80);
        b.scroller.onValueChanged.Invoke (Vector2.zero);
        Host.Run (1f);
        Assert.True (b.contentPanelRoot.anchorMax == new Vector2 (1f, 0.88f));

        var log = new StringWriter ();
        var stdout = Console.Out;
        // Console output is captured to see the link the info button hands on; the finally
        // restores it even if the handler throws, so later tests still write to the real output.
        Console.SetOut (log);
        try { b.infoButton.onClick.Invoke (); } finally { Console.SetOut (stdout); }
        Assert.Contains ("https://example.com/news", log.ToString ());

        b.okButton.onClick.Invoke ();
        Assert.Equal ("Mob Boss", b.titleLabel.text);
        // Mob Boss has no info button and no subcontents, so moving to it hides the button's row
        // and deactivates the first item's pooled subcontent.
        Assert.False (b.infoButton.transform.parent.gameObject.activeSelf);
        Assert.False (sub.gameObject.activeSelf);
        b.okButton.onClick.Invoke ();
        Assert.Equal ("Same time", b.titleLabel.text);
        // OK on the last item closes the bulletin instead of paging.
        b.okButton.onClick.Invoke ();
        Assert.False (Menu ("BulletinMenu").activeSelf);

        // no automatic fetch again within two hours
        SceneManager.LoadScene ("Menu");
        Host.Step ();
        Assert.False (Menu ("BulletinMenu").activeSelf);
    }

    [Fact]
    public void NewsOutsideItsWindowOrVersionIsKeptOut ()
    {
        StartGame ();
        string version = GameSettings.versionCode;
        // Each of these four is kept out: one ahead of its window, one past it, one targeting
        // another version and one excluding this version.
        PlayFabStandIn.TitleNews.Add (News ("Not yet", -5));
        PlayFabStandIn.TitleNews.Add (News ("Retracted", 25));
        PlayFabStandIn.TitleNews.Add (News ("Other version", 1, p => Filter (p, VersionFilterType.TargetSpecificVersions, "0.1")));
        PlayFabStandIn.TitleNews.Add (News ("Excluded", 2, p => Filter (p, VersionFilterType.ExcludeSpecificVersions, version)));
        var b = BulletinManager.Instance;

        b.RequestNews (true);
        // With nothing left, the NoNews text from UIDB is shown in a prompt instead of the menu,
        // and the busy screen is not left up.
        Assert.False (Menu ("BulletinMenu").activeSelf);
        Assert.Equal (UIDB.Instance.GetRow (UIDB.rowIds.NoNews).GetStringDataByIndex (0), Prompt.messageLabel.text);
        Assert.False (BusyScreen.Instance.isShown);

        // Targeting the current version passes the filter, so this becomes the only item shown.
        PlayFabStandIn.TitleNews.Add (News ("For you", 3, p => Filter (p, VersionFilterType.TargetSpecificVersions, version)));
        b.RequestNews (true);
        Assert.Equal ("For you", b.titleLabel.text);
        b.skipButton.onClick.Invoke ();
        Assert.False (Menu ("BulletinMenu").activeSelf);

        // Going offline turns the request into an error prompt; with no PlayFabId the message
        // instead ends with the not-logged-in text.
        PlayFabStandIn.Online = false;
        b.RequestNews (true);
        Assert.Equal ("Uh oh!", Prompt.titleLabel.text);
        Assert.Equal ("Cannot reach the PlayFab server.", Prompt.messageLabel.text);
        PlayFabStandIn.PlayFabId = null;
        b.RequestNews (true);
        Assert.EndsWith ("Player not logged in.", Prompt.messageLabel.text);
    }

    // N2
    [Fact]
    public void MobBossEventIsReadFromTitleDataAndItsMatchesGoThroughCloudScript ()
    {
        // The event is written before StartGame, so it is read on the first login: two days ahead
        // and meeting the app version, it reads as Active with one unclaimed tier per prize.
        var boss = BossEvent ("Gorgon", DateTime.Now.AddDays (2));
        StartGame ();
        var mob = MobBossManager.Instance;
        Assert.Equal (MobBossEventStatus.Active, mob.state);
        Assert.Same (boss, mob.levelData);
        Assert.Equal ("Gorgon", Data.GetLastMobBossName ());
        Assert.Equal (new[] { false, false }, Data.GetClaimedPrizeTiers ());
        int total = 0;
        // The callback receives the MobTotalScore leaderboard value of 25000, and the same value
        // is kept on the manager.
        mob.RequestGlobalLeaderboardData ((ok, t) => total = t);
        Assert.Equal (25000, total);
        Assert.Equal (25000, mob.mobTotalScore);

        var end = Play (boss);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnFinishEndlessMode, "1234");
        // LogTime is recorded as the match starts (the play test below ends on it) and
        // SubmitMobScore as it ends; both share the matchID, and the string score arrives as the
        // integer 1234.
        Assert.Equal (new[] { "LogTime", "SubmitMobScore" }, PlayFabStandIn.CloudScriptCalls.Select (c => c.FunctionName));
        Assert.Equal (Param (0, "matchID"), Param (1, "matchID"));
        Assert.Equal (1234, Param (1, "val"));
        bool? ended = null;
        mob.HasEventEnded (e => ended = e);
        // With the end date two days ahead the event has not ended.
        Assert.False (ended);

        // back in the menu, the event is read again
        BossEvent ("Gorgon", DateTime.Now.AddDays (2), active: false);
        end.LoadMenu ();
        Host.Run (1f);
        // Rewriting the event as inactive before returning to the menu shows that the menu load
        // reads title data again.
        Assert.Equal (MobBossEventStatus.Inactive, mob.state);
    }

    [Fact]
    public void AnOutdatedAppOrAnEndedEventCannotPlayAndANewBossResetsTheTiers ()
    {
        BossEvent ("Gorgon", DateTime.Now.AddDays (2), "1.2.0");
        StartGame ();
        var mob = MobBossManager.Instance;
        // The event needs 1.2.0 and the app reports 1.0.0, so the state is Outdated and the play
        // button cannot be pressed.
        Assert.Equal (MobBossEventStatus.Outdated, mob.state);
        MobBossMenu.Instance.RenderMobBossMenu ();
        Assert.False (MobBossMenu.Instance.playButton.interactable);
        MobBossMenu.Instance.damageInfoButton.onClick.Invoke ();   // no score yet
        Assert.False (BusyScreen.Instance.isShown);

        Application.version = "1.2.5";
        // An end date a minute past gives PostGame; the boss name is unchanged, so the tiers saved
        // just before stay claimed.
        BossEvent ("Gorgon", DateTime.Now.AddMinutes (-1));
        Data.SaveClaimedPrizeTier (new List<bool> { true, false });
        mob.CheckEventState ();
        Assert.Equal (MobBossEventStatus.PostGame, mob.state);
        Assert.Equal (new[] { true, false }, Data.GetClaimedPrizeTiers ());
        MobBossMenu.Instance.RenderMobBossMenu ();
        Assert.Equal ("Event ended", MobBossMenu.Instance.timerLabel.text);
        Assert.False (MobBossMenu.Instance.playButton.interactable);

        // A different boss name resets the claimed tiers to one false entry per prize.
        BossEvent ("Hydra", DateTime.Now.AddDays (1));
        mob.CheckEventState ();
        Assert.Equal (MobBossEventStatus.Active, mob.state);
        Assert.Equal (new[] { false, false }, Data.GetClaimedPrizeTiers ());

        BossEvent ("Hydra", DateTime.Now.AddDays (1), active: false);
        mob.CheckEventState ();
        Assert.Equal (MobBossEventStatus.Inactive, mob.state);
    }

    // N3
    [Fact]
    public void MobBossMenuShowsTheTotalTiersCountdownAndDamageAndPlays ()
    {
        // The end is 1 day 2 hours ahead, and a few seconds pass before rendering, so the
        // countdown reads 1d 1h 59m; StartsWith leaves room for whatever follows.
        var boss = BossEvent ("Gorgon", DateTime.Now.AddDays (1).AddHours (2));
        // MobScore is the player's own damage, shown by the damage info prompt, while the 25,000
        // total comes from the leaderboard.
        PlayFabStandIn.Statistics["MobScore"] = 777;
        StartGame ();
        var menu = MobBossMenu.Instance;
        menu.RenderMobBossMenu ();
        Assert.True (Menu ("MobBossMenu").activeSelf);
        Assert.Equal ("25,000", menu.totalDamageLabel.text);
        Assert.StartsWith ("Ends in 1d 1h 59m", menu.timerLabel.text);
        Assert.Equal (2, menu.prizeTiers.Count);
        Assert.Equal ("50,000", menu.prizeTiers[1].thresholdLabel.text);
        Assert.True (menu.prizeTiers[0].claimButton.gameObject.activeSelf);
        Assert.False (menu.prizeTiers[1].claimButton.gameObject.activeSelf);

        int gold = Data.GetPlayerGold ();
        // Claiming tier 0 pays its 500 coins, marks the tier and opens the reward screen; only
        // after RefreshPrizeTiers is the claim button hidden.
        menu.prizeTiers[0].claimButton.onClick.Invoke ();
        Host.Run (1f);
        Assert.Equal (new[] { true, false }, Data.GetClaimedPrizeTiers ());
        Assert.Equal (gold + 500, Data.GetPlayerGold ());
        Assert.True (Menu ("RewardManager").activeSelf);
        menu.RefreshPrizeTiers ();
        Assert.False (menu.prizeTiers[0].claimButton.gameObject.activeSelf);

        menu.damageInfoButton.onClick.Invoke ();
        Assert.Equal ("You dealt 777 damage to the Mob Boss.", Prompt.messageLabel.text);
        Prompt.PressConfirm ();

        int stamina = Data.GetPlayerSpecialStamina ();
        // Playing spends the boss level's staminaCost of 5 from special stamina, enters the Game
        // scene with the boss level and records LogTime.
        menu.playButton.onClick.Invoke ();
        Host.Run (1f);
        Assert.Equal ("Game", SceneManager.GetActiveScene ().name);
        Assert.Same (boss, SpawnManager.Instance.levelData);
        Assert.Equal (stamina - boss.staminaCost, Data.GetPlayerSpecialStamina ());
        Assert.Equal ("LogTime", PlayFabStandIn.CloudScriptCalls.Last ().FunctionName);
    }

    // N4
    [Fact]
    public void VictorySavesStarsProgressAndRewards ()
    {
        StartGame ();
        // With progress 3, level index 3 is the current level: its first win raises progress to 4,
        // lights one star and pays the 30 first-win crystals.
        Data.SavePlayerProgress (3, false);
        var l = Level ("C0L3", LevelType.MainCampaign, GamePlayType.Random, 3, false);   // no enemies: won at once
        var end = Play (l);
        Host.Run (3f);
        Assert.True (Menu ("VictoryMenu").activeSelf);
        Assert.Contains (PlayerAction.OnViewVictoryPage, actions);
        Assert.True (end.stars[0].activeSelf);
        Assert.False (end.stars[1].activeSelf);
        Assert.Equal (1, Data.GetPlayerStarsForLevel (0, 3));
        Assert.Equal (4, Data.GetPlayerProgress ());
        Assert.Equal (30, Data.GetPlayerCrystal ());

        // a replay: the second star, no progress, the quick loot rolled at the first win
        int loot = PlayerPrefs.GetInt ("QuickLoot0-3");
        // The quick loot rolled at the first win is stored under the chapter-level key 0-3, and
        // the replay is expected to pay exactly that much gold.
        Assert.True (loot > 0);
        Play (l);
        Host.Run (3f);
        Assert.Equal (2, Data.GetPlayerStarsForLevel (0, 3));
        Assert.Equal (4, Data.GetPlayerProgress ());
        Assert.Equal (loot, Data.GetPlayerGold ());
        Assert.False (PlayerPrefs.HasKey ("QuickLootTime0-3"));

        // With three stars saved for the level, the next win writes QuickLootTime0-3, which the
        // two-star replay did not.
        Data.SaveStars (3, 0, 3);
        Play (l);
        Host.Run (3f);
        Assert.True (PlayerPrefs.HasKey ("QuickLootTime0-3"));

        // an event level: its first-win reward and the event progress
        Play (Level ("Event0", LevelType.Event, GamePlayType.Random, 0, false));
        Host.Run (3f);
        // Event progress goes to 1 and the event's first win adds 30 crystals, 30 + 30 = 60.
        Assert.Equal (1, Data.GetEventProgress ());
        Assert.Equal (60, Data.GetPlayerCrystal ());
    }

    // N5
    [Fact]
    public void DefeatOffersARevivePaidInCrystalsThenTheDefeatPageAndRetry ()
    {
        StartGame ();
        // true sets the crystal count instead of adding to it, so the player holds exactly 25.
        Data.SavePlayerCrystal (25, true);
        Data.SavePlayerProgress (5, false);
        var end = Play (Level ("C0L5", LevelType.MainCampaign, GamePlayType.Cascade, 5));
        HealthMeterManager.Instance.UpdateHealth (-1000);   // the team falls
        Host.Run (1f);
        Assert.True (Prompt.isShown);
        Assert.StartsWith ("Revive your team for 10 HexCrystals?", Prompt.messageLabel.text);

        Prompt.PressConfirm ();
        // Reviving costs 10 crystals, 25 - 10 = 15, and restores the full 300 health of the three
        // pods.
        Assert.Equal (15, Data.GetPlayerCrystal ());
        Assert.Equal (300, HealthMeterManager.Instance.GetCurrentHealth ());
        Assert.Equal ("Revive", BattleTeamManager.Instance.warPods[0].anim.currentState);
        Assert.Contains (PlayerAction.OnRevive, actions);

        // the next revive costs 20: too few crystals
        HealthMeterManager.Instance.UpdateHealth (-1000);
        Host.Run (2f);
        Assert.StartsWith ("Revive your team for 20 HexCrystals?", Prompt.messageLabel.text);
        // 20 is more than the 15 left, so confirming shows the NoCrystal prompt and takes nothing;
        // confirming that prompt opens the defeat page with time stopped.
        Prompt.PressConfirm ();
        Assert.Equal (PromptsDB.Instance.GetRow (PromptsDB.rowIds.NoCrystal).GetStringDataByIndex (0), Prompt.messageLabel.text);
        Assert.Equal (15, Data.GetPlayerCrystal ());
        Prompt.PressConfirm ();
        Assert.True (Menu ("DefeatMenu").activeSelf);
        Assert.Equal (0f, Time.timeScale);
        Assert.Equal ("x5", end.staminaRequirementLabel.text);
        Assert.True (end.quitButton.interactable);

        int stamina = Data.GetPlayerStamina ();
        end.RetryLevel ();
        Host.Run (1f);
        // A retry costs the level's 5 stamina, builds a new EndGameManager and restores the time
        // scale to 1.
        Assert.Equal (stamina - 5, Data.GetPlayerStamina ());
        Assert.NotSame (end, EndGameManager.Instance);
        Assert.Equal (1f, Time.timeScale);
    }

    // N6
    [Fact]
    public void EndlessAndMobBossResultsShowTheBestScoreOrTheTotal ()
    {
        var boss = BossEvent ("Gorgon", DateTime.Now.AddDays (2));
        PlayFabStandIn.Statistics["Dominance"] = 900;
        StartGame ();
        var end = Play (Level ("Dominion", LevelType.Event, GamePlayType.DominationEndless, 0));
        // The score set on CombatManager is what the results page shows as the current score; the
        // best score of 900 comes from the Dominance statistic.
        CombatManager.Instance.score = 500;
        HealthMeterManager.Instance.UpdateHealth (-1000);
        Host.Run (1f);
        Assert.True (Menu ("EndlessResultsMenu").activeSelf);
        Assert.Equal ("500", end.currentScoreLabel.text);
        Assert.Equal ("900", end.highScoreLabel.text);
        Assert.False (end.retryButton.activeSelf);   // no Domination event running

        end = Play (boss);
        CombatManager.Instance.score = 700;
        HealthMeterManager.Instance.UpdateHealth (-1000);
        Host.Run (1f);
        Assert.True (Menu ("MobBossResultsMenu").activeSelf);
        // The total shows the 25,000 leaderboard value, and the match's 700 is sent as val on the
        // last SubmitMobScore call.
        Assert.Equal ("700", end.mobBossCurrentScoreLabel.text);
        Assert.Equal ("25,000", end.mobBossTotalScoreLabel.text);
        Assert.True (end.mobBossRetryButton.activeSelf);
        Assert.Equal ("SubmitMobScore", PlayFabStandIn.CloudScriptCalls.Last ().FunctionName);
        Assert.Equal (700, Param (PlayFabStandIn.CloudScriptCalls.Count - 1, "val"));

        // Without network the total label reads NO NETWORK instead of a number.
        Application.internetReachability = NetworkReachability.NotReachable;
        end = Play (boss);
        HealthMeterManager.Instance.UpdateHealth (-1000);
        Host.Run (1f);
        Assert.Equal ("NO NETWORK", end.mobBossTotalScoreLabel.text);
    }

    // N7
    [Fact]
    public void CanvasGroupsFollowEventsFadeInAndScrollLocksUnderADialog ()
    {
        StartGame ();
        var group = Build<CanvasGroupController> ("VictoryBanner", c => {
            c.showOnEvents = new[] { PlayerAction.OnViewVictoryPage };
            c.hideOnEvents = new[] { PlayerAction.OnViewDefeatPage };
        });
        var alpha = group.transform.Find ("canvasGroup").GetComponent<CanvasGroup> ();
        Host.Step ();
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnViewVictoryPage);
        // The group shows fully on its show event and hides fully on its hide event, with no fade
        // in between.
        Assert.Equal (1f, alpha.alpha);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnViewDefeatPage);
        Assert.Equal (0f, alpha.alpha);

        var canvas = Build<CanvasRoot> ("Canvas");
        canvas.canvasGroup.alpha = 1f;
        canvas.FadeInCanvasGroup ();
        // Fading in first drops the alpha to 0, then reaches 1 within a second; hiding sets 0 at
        // once.
        Assert.Equal (0f, canvas.canvasGroup.alpha);
        Host.Run (1f);
        Assert.Equal (1f, canvas.canvasGroup.alpha);
        canvas.HideCanvasGroup ();
        Assert.Equal (0f, canvas.canvasGroup.alpha);

        var scroll = Build<ScrollHandler> ("HeroScroll", s => Host.Wire (s.scrollSwipeManager = s.gameObject.AddComponent<ScrollSwipeManager> ()));
        DialogMenu.Instance.ShowDialog (new DialogJSON { Dialog = new[] { new Dialog { speaker = "Chloe", text = "Hi!" } } });
        // While a dialog is open both the scroll rect and the swipe manager are disabled; moving
        // past the dialog's single line closes it and enables both again.
        Assert.False (scroll.scrollRect.enabled);
        Assert.False (scroll.scrollSwipeManager.enabled);
        DialogMenu.Instance.NextDialog ();
        Assert.True (scroll.scrollRect.enabled);
        Assert.True (scroll.scrollSwipeManager.enabled);
    }
}
