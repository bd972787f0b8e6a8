/*
 * Exercises PlayerDataManager and its companions on the Menu scene: the encrypted save file and
 * its PlayFab copy, the merge with a cloud copy on start, currencies, experience and level-up,
 * stamina regeneration, stars and triggers, feature slots, and rewards from RewardManager. A
 * second call to Start inside a test checks what survived a restart. SavedFile reads the
 * PlayerSaveData file back through Decrypt and JsonUtility, and ToCloud builds the same encrypted
 * JSON a cloud copy carries. Time-based tests move UnbiasedTime.Offset forward and run the host
 * for a little over a second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google2u;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// The RewardManager panel, kept so tests can check that the reward screen opened or closed.
    /// </summary>
    GameObject rewardPanel;

    /// <summary>
    /// The Menu scene's managers as the host builds them: the reward screen's component sits on an
    /// always-active object, its panel is the menu named "RewardManager".
    /// </summary>
    void BuildMenu ()
    {
        var menus = Build<MenuEventManager> ("MenuEventManager");
        Build (typeof (GameSettings), typeof (PlayerActionTracker), typeof (SpecialEventManager), typeof (DominationEventManager),
            typeof (StaminaManager), typeof (PlayFabManager));
        BuildDataManagers ();
        Build (typeof (PartyDataManager));
        Build<HeroPanelManager> ("HeroPanelManager", h => h.heroCardTemplate = Prefab<HeroCard> ("HeroCard", c => CardParts (c, 6)));
        Build (typeof (LevelUpManager));
        rewardPanel = Panel (menus, "RewardManager");
        BuildPlayerData ();
        BuildRewardScreen ();
    }

    /// <summary>
    /// Starts the game (or restarts it on the same data folder): the Menu scene, then a frame so
    /// Start runs and PlayFab logs in.
    /// </summary>
    PlayerDataManager Start ()
    {
        Host.Reset ();
        Load (BuildMenu);
        return Data;
    }

    PlayerData SavedFile ()
    {
        // The file holds encrypted text, so it is decrypted before JSON parsing; the first test
        // also checks that the raw text does not contain the word "gold".
        return JsonUtility.FromJson<PlayerData> (Decrypt.DecryptString (File.ReadAllText (Path.Combine (path, "PlayerSaveData"))));
    }

    static Component Resources { get { return Host.Find<PlayerResourcesRenderer> (); } }

    /// <summary>
    /// The same encrypted JSON the first test reads back from UserData["PlayerSaveData"], so a
    /// seeded cloud copy goes through the normal merge on start.
    /// </summary>
    static string ToCloud (PlayerData data) { return Encrypt.EncryptString (JsonUtility.ToJson (data)); }

    // P1
    [Fact]
    public void ProfileIsSavedEncryptedUploadedAndReadBackAfterRestart ()
    {
        var data = Start ();
        Assert.True (PlayFabManager.loggedIn);
        Assert.Equal (CloudDataState.Done, PlayFabManager.Instance.cloudDataState);
        // Each save increments transactions, so the gold save and the trigger save are expected to
        // add exactly 2.
        int before = SavedFile ().transactions;

        data.SavePlayerGold (250);
        data.SaveMainTrigger (0);
        Host.Run (0.5f);
        Assert.DoesNotContain ("gold", File.ReadAllText (Path.Combine (path, "PlayerSaveData")));
        Assert.Equal (before + 2, SavedFile ().transactions);
        Assert.Equal (250, SavedFile ().gold);
        // Half a second later the cloud copy under UserData carries the same gold.
        Assert.Equal (250, JsonUtility.FromJson<PlayerData> (Decrypt.DecryptString (PlayFabStandIn.UserData["PlayerSaveData"])).gold);

        data = Start ();
        Assert.Equal (250, data.GetPlayerGold ());
        Assert.True (data.GetMainTriggerProgress (0));
        Assert.Equal ("250", Label (Resources, "goldLabel"));

        // Back to the menu from another scene: PlayFab stays logged in and the merge runs in Awake.
        var playFab = PlayFabManager.Instance;
        SceneManager.LoadScene ("Menu");
        Host.Step ();
        data = PlayerDataManager.Instance;
        Assert.Same (playFab, PlayFabManager.Instance);
        Assert.Equal (250, data.GetPlayerGold ());

        data.EraseData ();
        // Erasing clears the value both in memory and in the saved file.
        Assert.Equal (0, data.GetPlayerGold ());
        Assert.Equal (0, SavedFile ().gold);
    }

    // P1: the cloud merge
    [Fact]
    public void CloudCopyNotOlderIsMergedWithStaminaCaughtUp ()
    {
        // The stamp is three gains plus 100 seconds old, so the merge is expected to add 3 stamina
        // to the cloud's 10, giving 13.
        var stamped = UnbiasedTime.Instance.Now ().AddSeconds (-(3 * GameSettings.secondsPerStaminaGain + 100));
        PlayFabStandIn.UserData["PlayerSaveData"] = ToCloud (new PlayerData {
            transactions = 40, gold = 999, stamina = 10, lastStaminaEvent = TimeTools.ConvertDateTimeToString (stamped) });

        var data = Start ();
        Assert.Equal (999, data.GetPlayerGold ());
        Assert.Equal (13, data.GetPlayerStamina ());
        // The leftover 100 seconds count toward the next gain.
        Assert.InRange ((UnbiasedTime.Instance.Now () - data.GetLastStaminaEvent ()).TotalSeconds, 95, 110);
        Assert.Equal ("999", Label (Resources, "goldLabel"));
        // The cloud copy's 40 transactions win over a fresh local file, and the merged save is
        // written back with a count above 40.
        Assert.True (SavedFile ().transactions > 40);
    }

    [Fact]
    public void CloudCopyWithFewerTransactionsIsIgnored ()
    {
        var data = Start ();
        data.SavePlayerGold (70);
        // The cloud copy claims a single transaction, fewer than the local file has after start
        // and a save, so its 5000 gold is never applied.
        PlayFabStandIn.UserData["PlayerSaveData"] = ToCloud (new PlayerData { transactions = 1, gold = 5000 });

        data = Start ();
        Assert.Equal (70, data.GetPlayerGold ());
    }

    [Fact]
    public void OfflineStartKeepsLocalDataAndRegeneratesStamina ()
    {
        PlayFabStandIn.Online = false;
        var data = Start ();
        Assert.False (PlayFabManager.loggedIn);
        Assert.Equal (CloudDataState.Offline, PlayFabManager.Instance.cloudDataState);
        // 30 - 4 = 26, and one gain period plus a second later stamina is 27; nothing is uploaded
        // while offline.
        Assert.True (StaminaManager.Instance.UseStamina (4, false));
        UnbiasedTime.Offset = TimeSpan.FromSeconds (GameSettings.secondsPerStaminaGain + 1);
        Host.Run (1.1f);
        Assert.Equal (27, data.GetPlayerStamina ());
        Assert.Empty (PlayFabStandIn.UserData);
    }

    // P2
    [Fact]
    public void CurrenciesExperienceAndLevelUp ()
    {
        var data = Start ();
        data.SavePlayerGold (300);
        data.SavePlayerGold (-120);
        Assert.Equal ("180", Label (Resources, "goldLabel"));
        Assert.Contains (PlayerAction.OnSpendCoin, actions);
        data.SavePlayerCrystal (40);
        // With true the 15 replaces the 40 instead of adding to it, so the label reads 15.
        data.SavePlayerCrystal (15, true);
        Assert.Equal ("15", Label (Resources, "crystalLabel"));
        data.SavePlayerKeys (2, true);
        data.SavePlayerProgress (3, true);
        Assert.Equal (3, data.GetPlayerProgress ());

        Assert.Equal (1, data.GetPlayerLevel ());
        // 120 experience is enough for level 2; the level-up screen raises the level, shows a
        // reward of 10, and claiming it brings crystals from 15 to 25.
        data.SavePlayerExp (120);
        Assert.True (LevelUpManager.Instance.canPlayerLevelUp);
        LevelUpManager.Instance.ShowPlayerLevelUp ();
        Assert.Equal (2, data.GetPlayerLevel ());
        Assert.True (Part (LevelUpManager.Instance, "levelUpPanel").activeSelf);
        Assert.Equal ("2", Label (LevelUpManager.Instance, "levelLabel"));
        Assert.Equal ("x10", Label (LevelUpManager.Instance, "rewardLabel"));
        Assert.False (LevelUpManager.Instance.canPlayerLevelUp);

        LevelUpManager.Instance.ClaimLevelUpReward ();
        Host.Run (1f);
        Assert.True (rewardPanel.activeSelf);
        Assert.Equal (25, data.GetPlayerCrystal ());

        // At the last level, experience no longer grows.
        data.SavePlayerLevel (data.playerLevelUpCurve.expRequired.Count - 1, true);
        int exp = data.GetPlayerExp ();
        data.SavePlayerExp (500);
        Assert.Equal (exp, data.GetPlayerExp ());
        Assert.True (data.isMaxLevel);
    }

    // P3
    [Fact]
    public void StaminaIsSpentRefusedAndRegenerated ()
    {
        var data = Start ();
        var stamina = StaminaManager.Instance;
        Assert.Equal ("30/30", Label (Resources, "staminaLabel"));
        Assert.True (stamina.UseStamina (5, false));
        // 26 is more than the 25 left, so the spend is refused and nothing changes.
        Assert.False (stamina.UseStamina (26, false));
        Assert.Equal ("25/30", Label (Resources, "staminaLabel"));

        // Two gain periods plus ten seconds add 2 (25 to 27); a full day later stamina stops at
        // the 30 maximum.
        UnbiasedTime.Offset = TimeSpan.FromSeconds (2 * GameSettings.secondsPerStaminaGain + 10);
        Host.Run (1.1f);
        Assert.Equal (27, data.GetPlayerStamina ());
        UnbiasedTime.Offset = TimeSpan.FromDays (1);
        Host.Run (1.1f);
        Assert.Equal (30, data.GetPlayerStamina ());

        // Special stamina holds at most 5: five are spent, a sixth is refused, and one special
        // gain period restores 1.
        Assert.True (stamina.UseStamina (5, true));
        Assert.False (stamina.UseStamina (1, true));
        Assert.Equal ("0/5", Label (Resources, "specialStaminaLabel"));
        UnbiasedTime.Offset += TimeSpan.FromSeconds (GameSettings.secondsPerSpecialStaminaGain);
        Host.Run (1.1f);
        Assert.Equal (1, data.GetPlayerSpecialStamina ());

        double fraction;
        // 70 seconds at 20 seconds per gain give 3 gains (60 seconds) with 10 seconds left over;
        // the range up to 10.5 allows for time passing during the call.
        Assert.Equal (3, stamina.CalculateStaminaGainsFromDateTime (UnbiasedTime.Instance.Now ().AddSeconds (-70), 20, out fraction));
        Assert.InRange (fraction, 10, 10.5);
    }

    // P4
    [Fact]
    public void StarsAndTriggersAreSavedPerLevelAndChapter ()
    {
        var data = Start ();
        // Arguments are stars, chapter, level: chapter 0 ends with 2 at level 0 (the later save
        // replaces the 3) and 2 at level 2, so 4, and chapter 1 adds 1 for a total of 5.
        data.SaveStars (3, 0, 0);
        data.SaveStars (2, 0, 2);
        data.SaveStars (1, 1, 0);
        data.SaveStars (2, 0, 0);
        data.SaveMainTrigger (2);
        data.SaveStarRewardClaimed (1);

        data = Start ();
        Assert.Equal (4, data.GetPlayerStarsForChapter (0));
        Assert.Equal (0, data.GetPlayerStarsForLevel (0, 1));
        // Levels and chapters with no save read as zero stars.
        Assert.Equal (0, data.GetPlayerStarsForLevel (5, 0));
        Assert.Equal (5, data.totalPlayerStars);
        Assert.True (data.GetMainTriggerProgress (2));
        Assert.False (data.GetMainTriggerProgress (1));
        Assert.True (data.GetStarRewardClaimState (1));
        Assert.False (data.GetStarRewardClaimState (0));
    }

    // P5
    [Fact]
    public void FeatureSlotsReadBackAsWritten ()
    {
        var data = Start ();
        var now = new DateTime (2024, 5, 6, 14, 35, 20);
        data.SaveDailyRewardsData (new List<Reward> { new Reward (RewardType.COIN, 100), new Reward (Loot.StickyStuff, 3, false) });
        data.SaveDailyRewardsClaimed (4);
        data.SaveDailyRewardsEvent (now);
        data.SaveEventItemsPurchased (2, 3);
        data.SaveMobBossName ("Gorgon");
        data.SaveClaimedPrizeTier (new List<bool> { true, false, true });
        data.SavePromoBegan (true);
        data.SavePromoStartTime (now);
        data.SaveEnigmatronRolled (7);
        data.GenerateNewHiddenStuffs ();
        int found = data.GetHiddenStuffList ()[3].id;
        data.SaveHiddenStuffFoundStateToTrue (found);
        data.SaveFortuneWheelFreeSpinActive (true);
        data.SaveFortuneWheelEvent (now);
        data.UpdateConsent (false);
        data.SaveDailyCardPurchased (Rarity.RARE, 2, Operation.Addition);

        data = Start ();
        Assert.Equal (Loot.StickyStuff, data.GetDailyRewardsData ()[1].loot);
        Assert.Equal (4, data.GetDailyRewardsClaimed ());
        // The daily rewards event reads back as its date only, while the promo start and fortune
        // wheel times keep the full time.
        Assert.Equal (now.Date, data.GetLastDailyRewardsEvent ());
        Assert.Equal (3, data.GetEventItemsPurchased (2));
        // An event item index never saved reads as zero purchases.
        Assert.Equal (0, data.GetEventItemsPurchased (9));
        Assert.Equal ("Gorgon", data.GetLastMobBossName ());
        Assert.Equal (new List<bool> { true, false, true }, data.GetClaimedPrizeTiers ());
        Assert.True (data.GetPromoBegan ());
        Assert.Equal (now, data.GetPromoStartTime ());
        Assert.Equal (7, data.GetEnigmatronRolled ());
        // Ten hidden stuffs with distinct ids, of which only the one marked found reads as found.
        Assert.Equal (10, data.GetHiddenStuffList ().Select (h => h.id).Distinct ().Count ());
        Assert.True (data.GetHiddenStuffFoundState (found));
        Assert.Equal (1, data.GetHiddenStuffList ().Count (h => h.isFound));
        Assert.True (data.GetFortuneWheelFreeSpinActive ());
        Assert.Equal (now, data.GetLastFortuneWheelEvent ());
        // Answering consent with false records that it was asked and that ads are not
        // personalized.
        Assert.True (data.hasAskedForConsent);
        Assert.False (data.hasPersonalizedAds);
        Assert.Equal (2, data.GetDailyCardsPurchased (Rarity.RARE));
    }

    // R1
    [Fact]
    public void EachRewardGoesToItsStoreAndSurvivesRestart ()
    {
        var data = Start ();
        RewardManager.Instance.InitializeAndSaveRewards (new List<Reward> {
            new Reward (RewardType.COIN, 100), new Reward (RewardType.CRYSTAL, 10), new Reward (RewardType.EXP, 50),
            new Reward (CharacterNameDB.rowIds.Sparky, 5, true), new Reward (Loot.StickyStuff, 7, true),
            new Reward (RewardType.STAMINA, 3), new Reward (RewardType.MISSION, 1) });
        Host.Run (1f);
        Assert.Equal (100, data.GetPlayerGold ());
        Assert.Equal (10, data.GetPlayerCrystal ());
        Assert.Equal (50, data.GetPlayerExp ());
        // 30 + 3 = 33: stamina from a reward is expected above the 30 maximum.
        Assert.Equal (33, data.GetPlayerStamina ());
        Assert.Contains (PlayerAction.OnUnlockMission, actions);

        data = Start ();
        Assert.Equal (100, data.GetPlayerGold ());
        Assert.Equal (5, CharacterDataManager.Instance.GetCharacterQuantity ("Sparky"));
        // Hero cards are counted without unlocking the hero.
        Assert.False (CharacterDataManager.Instance.IsUnlocked ("Sparky"));
        Assert.Equal (7, LootDataManager.Instance.GetLootQuantity (Loot.StickyStuff));
    }

    [Fact]
    public void PodBankBoostsCoinsAndTechRewardsLevelTiers ()
    {
        var data = Start ();
        ArtifactDataManager.Instance.UnlockAndSaveData (4);
        // Coins are multiplied by this boost and floored: with a boost of 1.2, 100 coins would
        // give 120.
        float boost = 1 + ArtifactDataManager.Instance.GetPowerValue (4) / 100;
        Assert.Equal (10f, TechDataManager.Instance.GetSelectedTechTotalPower (TechType.PLASMA));

        var rewards = new List<Reward> { new Reward (RewardType.COIN, 100), new Reward (RewardType.MAX_STAMINA, 1) };
        var tech = new Reward (RewardType.TECH, 1);
        tech.techType = TechType.PLASMA;
        tech.techTierIndex = 2;
        rewards.Add (tech);
        RewardManager.Instance.InitializeAndSaveRewards (rewards, Rarity.COMMON, true);
        Host.Run (1f);
        Assert.Equal (Mathf.FloorToInt (100 * boost), data.GetPlayerGold ());
        // The tier index 2 reward raises PLASMA from 10 to 30 and gives a LOOTER effect of 25; the
        // MAX_STAMINA reward fills stamina to its maximum.
        Assert.Equal (30f, TechDataManager.Instance.GetSelectedTechTotalPower (TechType.PLASMA));
        float looter;
        Assert.True (AbilityManager.Instance.GetAbilityEffect (AbilityDB.rowIds.LOOTER, out looter));
        Assert.Equal (25f, looter);
        Assert.Equal (data.GetPlayerMaxStamina (), data.GetPlayerStamina ());

        TechDataManager.Instance.EraseData ();
        // Once tech data is erased the LOOTER effect is gone, so that effect follows the saved
        // tech data.
        Assert.False (AbilityManager.Instance.GetAbilityEffect (AbilityDB.rowIds.LOOTER, out looter));
    }

    // R2
    [Fact]
    public void RewardScreenShowsOpensRevealsAndCloses ()
    {
        var data = Start ();
        var rewards = RewardManager.Instance;
        rewards.InitializeAndSaveRewards (new List<Reward> {
            new Reward (RewardType.COIN, 100), new Reward (RewardType.EXP, 150), new Reward (CharacterNameDB.rowIds.Hurg, 4, true) }, Rarity.RARE);
        rewards.ShowRewardMenu ();
        Assert.True (rewardPanel.activeSelf);
        // Only the chest matching the reward rarity shows, and the navigation bar stays hidden
        // until the cards are revealed.
        Assert.True (rewards.chests[(int) Rarity.RARE].activeSelf);
        Assert.False (rewards.chests[(int) Rarity.EPIC].activeSelf);
        Assert.False (rewards.navigationBar.activeSelf);
        Assert.True (rewards.openButtonRoot.activeSelf);

        rewards.OpenChest ();
        rewards.SpeedUpReward ();
        Assert.Equal (RewardManager.RewardSpeed.SpeedUp, rewards.rewardSpeed);
        Host.Run (3f);
        var cards = rewards.cardRoot.GetComponentsInChildren<RewardCard> ().Where (c => c.gameObject.activeSelf).ToList ();
        // Three rewards give three active cards, each at its slot; the new hero's card shows the
        // new badge and 4 of 10 cards.
        Assert.Equal (3, cards.Count);
        Assert.Equal ("x100", cards[0].transform.Find ("quantityLabel").GetComponent<Text> ().text);
        Assert.True (cards[2].transform.Find ("newBadge").gameObject.activeSelf);
        Assert.Equal ("4/10", cards[2].transform.Find ("heroBarLabel").GetComponent<Text> ().text);
        Assert.Equal (rewards.cardSlots[1].position, cards[1].transform.position);
        Assert.True (rewards.navigationBar.activeSelf);

        // Closing with enough experience shows the level-up first.
        rewards.CloseMenu ();
        Assert.False (rewardPanel.activeSelf);
        Assert.Contains (PlayerAction.OnClaimRewards, actions);
        Assert.Equal (2, data.GetPlayerLevel ());
        Assert.True (Part (LevelUpManager.Instance, "levelUpPanel").activeSelf);
    }

    // R3
    [Fact]
    public void ChestContentsFollowRarity ()
    {
        var data = Start ();
        var rewards = RewardManager.Instance;
        var first = rewards.GenerateChestReward (Rarity.RARE);
        // The first chest, before any purchase is saved, is expected to hold six rewards of 10
        // cards each.
        Assert.Equal (6, first.Count);
        Assert.All (first, r => Assert.Equal (10, r.quantity));

        data.SaveChestsPurchased ();
        foreach (Rarity rarity in Enum.GetValues (typeof (Rarity))) {
            var chest = rewards.GenerateChestReward (rarity);
            // After a purchase, each rarity's chest draws its card counts per hero-rarity tier
            // from the matching GameSettings table.
            var quantities = rarity == Rarity.COMMON ? GameSettings.commonChestRewards : rarity == Rarity.RARE ? GameSettings.rareChestRewards
                : rarity == Rarity.EPIC ? GameSettings.epicChestRewards : GameSettings.legendaryChestRewards;
            Assert.Equal (chest.Count, chest.Select (r => r.heroName).Distinct ().Count ());
            Assert.All (chest, r => Assert.Equal (RewardType.HERO, r.rewardType));
            Assert.All (chest, r => Assert.True (CharacterDataUtility.Instance.isReleased (r.heroName.ToString ())));
            for (int tier = 0; tier < 4; tier++) {
                // Cards are summed per tier 0 to 3 across distinct released heroes and must equal
                // the table entry for that tier.
                int cards = chest.Where (r => CharacterDataUtility.Instance.GetCharacterRarity (r.heroName.ToString ()) == tier).Sum (r => r.quantity);
                Assert.Equal (quantities[tier], cards);
            }
        }
    }
}
