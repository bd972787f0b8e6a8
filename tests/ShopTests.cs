/*
 * Exercises the Menu scene's shop through the SceneTest host. BuildMenu assembles the managers and
 * panels, Start loads them and then sets the player's gold, and small builders make hero, cash and
 * coin cards whose purchases are then driven by calls such as TryToBuy, IncreaseQuantity and
 * Confirm. Server inputs and outputs (title data, user mail, leaderboards, statistics and
 * cloud-script calls) are seeded or read through the PlayFabStandIn dictionaries.
 * PurchaseValidator.Instance.TestAnswer decides whether a store purchase passes validation. Title
 * data that a test wants read while the scene loads is written before Start.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// Every test starts with purchase validation answering false; tests that need a delivered cash
    /// purchase set it to true themselves.
    /// </summary>
    public ShopTests () { PurchaseValidator.Instance.TestAnswer = false; }

    /// <summary>
    /// The Menu scene's managers and the shop's parts as the host builds them; each menu panel is
    /// an inactive child of the MenuEventManager, its manager on an always-active object.
    /// </summary>
    void BuildMenu ()
    {
        var menus = Build<MenuEventManager> ("MenuEventManager");
        // These names are the panels that Menu looks up later, such as PurchaseMenu, EventShopMenu
        // and LeaderboardMenu.
        foreach (var name in new[] { "RewardManager", "PurchaseMenu", "SpecialEventMenu", "EventShopMenu", "LeaderboardMenu" }) Panel (menus, name);
        // Two cards under EventShopMenu are later handed to SpecialEventManager, and the event
        // shop test reads them back in child order as the two title-data items.
        var shopCards = Enumerable.Range (0, 2).Select (i => Build<Purchasable> ("EventShopCard" + i, null, Menu ("EventShopMenu").transform)).ToList ();
        Build (typeof (GameSettings), typeof (GameManager), typeof (GameConfig), typeof (PlayerActionTracker));
        // The prompt and busy screen start hidden, so tests can assert on isShown after each
        // action.
        Build<GenericPromptManager> ("GenericPromptManager", p => p.root.SetActive (false));
        Build<BusyScreen> ("BusyScreen", b => Part (b, "root").SetActive (false));
        Build (typeof (QuickPrompter), typeof (TransitionManager), typeof (DominationEventManager), typeof (StaminaManager), typeof (PlayFabManager));
        BuildDataManagers ();
        Build<ArtifactPanelManager> ("ArtifactPanelManager", a => a.artifactBlockTemplate = Prefab<ArtifactBlock> ("ArtifactBlock"));
        Build (typeof (PartyDataManager));
        // The hero card template gets a three-slot statusLabels array before any hero card is made
        // from it.
        Build<HeroPanelManager> ("HeroPanelManager", h => h.heroCardTemplate = Prefab<HeroCard> ("HeroCard", c => c.statusLabels = new GameObject[3]));
        Build (typeof (LevelUpManager));
        BuildPlayerData ();
        BuildRewardScreen ();
        Build (typeof (PurchaseMenuManager), typeof (MailboxManager), typeof (AnalyticsManager), typeof (GameServicesManager),
            typeof (LeaderboardManager), typeof (SpecialEventMenuManager));
        // The button is built first so that it and the shop cards can be written into
        // SpecialEventManager's specialEventButton and eventShopCards fields.
        var eventButton = Build<SpecialEventButton> ("SpecialEventButton");
        Build<SpecialEventManager> ("SpecialEventManager", m => { Host.Set (m, "specialEventButton", eventButton); Host.Set (m, "eventShopCards", shopCards); });
    }

    void Start (int gold = 0)
    {
        // The second delegate adds a Board object to the loaded scene next to everything BuildMenu
        // creates.
        Load (BuildMenu, () => new GameObject ("Board"));
        // Gold is saved after loading, so the value passed here is the balance each test starts
        // from.
        Data.SavePlayerGold (gold, true);
    }

    /// <summary>
    /// Records `bought` earlier rare daily purchases before InitializeDailyCard, so the card reads
    /// its stock and next price from them. With bought 1, three items and costs 10, 20, 30, it
    /// shows "2 left" and cost 20.
    /// </summary>
    static Purchasable DailyHeroCard (int bought = 0)
    {
        var card = Build<Purchasable> ("HeroCard", c => { c.purchaseType = PurchaseType.Hero; c.purchaseLimit = PurchaseLimit.Daily; });
        for (int i = 0; i < bought; i++) Data.SaveDailyCardPurchased (Rarity.RARE, 1, Operation.Addition);
        card.InitializeDailyCard (Rarity.RARE, "Chloe", 3, new List<int> { 10, 20, 30 }, Currency.HEXCOIN);
        return card;
    }

    /// <summary>
    /// The IAPButton and its product id are attached before InitializeFromData, which uses index 0.
    /// </summary>
    static Purchasable CashCard (string productId, PurchasableData data)
    {
        var card = Build<Purchasable> ("CashCard", c => c.gameObject.AddComponent<IAPButton> ().productId = productId);
        card.InitializeFromData (data, 0);
        return card;
    }

    /// <summary>
    /// A cash-priced promo pack of 500 coins with one item in stock.
    /// </summary>
    static PurchasableData CoinPack () { return new PurchasableData { purchaseType = PurchaseType.Coin, currency = Currency.CASH, purchaseLimit = PurchaseLimit.Promo, consumableCount = 500, totalItems = 1 }; }

    static void PutMail (params Reward[] rewards)
    {
        // The mail is serialized as MailboxManager.MailData under the "Mail" user-data key, where
        // mail delivery reads it and clears it.
        PlayFabStandIn.UserData["Mail"] = JsonUtility.ToJson (new MailboxManager.MailData { rewards = rewards.ToList () });
    }

    // S1
    [Fact]
    public void CardsShowTheirGoodsPriceAndStock ()
    {
        Start ();
        // initializeOnStart lets the card fill itself from its rarity and type when the host
        // starts it. A rare chest paid in HexCoins shows cost 50 and the RareChest image.
        var chest = Build<Purchasable> ("ChestCard", c => {
            c.initializeOnStart = true; c.purchaseType = PurchaseType.Chest; c.rarity = Rarity.RARE;
            c.currency = Currency.HEXCOIN; c.purchaseLimit = PurchaseLimit.Infinite;
        });
        Assert.Equal ("RARE", Label (chest, "headerLabel"));
        Assert.Equal ("50", Label (chest, "costLabel"));
        Assert.Contains ("12 Common", chest.contentLabel.text);
        Assert.Equal ("RareChest", Part (chest, "itemImage").GetComponent<Image> ().sprite.name);

        var loot = Build<Purchasable> ("LootCard");
        // Index 1 is this card's position in the shop. With nothing bought yet, an event-limited
        // stock of 3 reads "3 left".
        loot.InitializeFromData (new PurchasableData { purchaseType = PurchaseType.Loot, loot = Loot.PowerCell, lootQuantity = 2,
            purchaseLimit = PurchaseLimit.EventLimited, totalItems = 3, cost = 15, currency = Currency.LOOT, lootCurrency = Loot.Medal }, 1);
        Assert.Equal ("3 left", Label (loot, "quantityLabel"));
        Assert.Equal ("15", Label (loot, "costLabel"));
        Assert.EndsWith ("x 2", loot.contentLabel.text);
        // The currency icon follows lootCurrency (Medal), not the PowerCell goods.
        Assert.Equal ("Medal", Part (loot, "currencyIcon").GetComponent<Image> ().sprite.name);

        // One daily purchase is already recorded: 3 - 1 leaves "2 left", and the second price in
        // the list, 20, is shown.
        var hero = DailyHeroCard (1);
        Assert.Equal ("2 left", Label (hero, "quantityLabel"));
        Assert.Equal ("20", Label (hero, "costLabel"));
        Assert.StartsWith ("0/", Label (hero, "levelBarLabel"));
        Assert.True (Part (hero, "levelBarGroup").activeSelf);
    }

    // S2
    [Fact]
    public void HeroCardsBoughtWithCoinsArePaidForAndGranted ()
    {
        Start (100);
        var card = DailyHeroCard ();
        // TryToBuy opens PurchaseMenu with a single copy of the card placed under cardRoot.
        card.TryToBuy ();
        var picker = PurchaseMenuManager.Instance;
        Assert.True (Menu ("PurchaseMenu").activeSelf);
        Assert.Equal (1, Part (picker, "cardRoot").transform.childCount);
        picker.IncreaseQuantity ();
        Assert.Equal ("2", Label (picker, "quantityLabel"));
        // The total is quantity times the next purchase's cost, here 2 x 10 = 20, not the sum of
        // the tiers 10 + 20.
        Assert.Equal ("20", Label (picker, "costLabel"));

        picker.Confirm ();
        // Confirm's effects are checked only after the host advances one second.
        Host.Run (1f);
        Assert.False (Menu ("PurchaseMenu").activeSelf);
        // The coins drop from 100 to 80, two Chloe copies are granted, and the daily count rises
        // from 0 to 2, leaving 3 - 2 = 1.
        Assert.Equal (80, Data.GetPlayerGold ());
        Assert.Equal (2, CharacterDataManager.Instance.GetCharacterQuantity ("Chloe"));
        Assert.Equal (2, Data.GetDailyCardsPurchased (Rarity.RARE));
        Assert.Equal ("1 left", Label (card, "quantityLabel"));
        Assert.Contains (PlayerAction.OnPurchaseItem, actions);
    }

    [Fact]
    public void ShortCoinsShowNoCoinAndTakeNothing ()
    {
        Start (5);
        DailyHeroCard ().TryToBuy ();
        // With 5 coins against a cost of 10, Confirm shows the prompt and leaves gold, heroes and
        // the action log unchanged.
        PurchaseMenuManager.Instance.Confirm ();
        Host.Run (1f);
        Assert.True (Prompt.isShown);
        Assert.Equal ("You don't have enough HexCoins.", Prompt.messageLabel.text);
        Assert.Equal (5, Data.GetPlayerGold ());
        Assert.Equal (0, CharacterDataManager.Instance.GetCharacterQuantity ("Chloe"));
        Assert.DoesNotContain (PlayerAction.OnPurchaseItem, actions);
    }

    [Fact]
    public void EventShopCardsComeFromTitleDataAndArePaidInLootUntilSoldOut ()
    {
        // The event data is written before Start so that SpecialEventManager reads it while the
        // scene loads. Its end date is already past, and the button then opens the event shop.
        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (true, "1.0", "2020-01-01T00:00:00", SpecialEventType.LootFarming);
        PlayFabStandIn.TitleData["EventShopData"] = JsonUtility.ToJson (new SpecialEventManager.EventShopData { items = new List<PurchasableData> {
            new PurchasableData { purchaseType = PurchaseType.Loot, loot = Loot.PowerCell, purchaseLimit = PurchaseLimit.EventLimited,
                totalItems = 2, cost = 15, currency = Currency.LOOT, lootCurrency = Loot.PlasmaOrb },
            new PurchasableData { purchaseType = PurchaseType.Hero, heroName = Google2u.CharacterNameDB.rowIds.Chloe, rarity = Rarity.RARE,
                purchaseLimit = PurchaseLimit.EventLimited, totalItems = 3, cost = 5, currency = Currency.HEXCRYSTAL } } });
        Start ();
        // 40 PlasmaOrb pay for two PowerCells at 15 each, leaving 40 - 30 = 10.
        LootDataManager.Instance.SaveNewLootData (Loot.PlasmaOrb, 40);
        Host.Find<SpecialEventButton> ().ShowSpecialEventMenu ();
        Assert.True (Menu ("EventShopMenu").activeSelf);
        var cards = Menu ("EventShopMenu").GetComponentsInChildren<Purchasable> ();
        // Stock and price come from the title-data items in order: 2 then 3 left, 15 then 5.
        Assert.Equal (new[] { "2 left", "3 left" }, cards.Select (c => Label (c, "quantityLabel")));
        Assert.Equal (new[] { "15", "5" }, cards.Select (c => Label (c, "costLabel")));

        cards[0].TryToBuy ();
        PurchaseMenuManager.Instance.IncreaseQuantity ();
        PurchaseMenuManager.Instance.Confirm ();
        Host.Run (1f);
        Assert.Equal (10, LootDataManager.Instance.GetLootQuantity (Loot.PlasmaOrb));
        Assert.Equal (2, LootDataManager.Instance.GetLootQuantity (Loot.PowerCell));
        // The purchase count is kept per event item index, here index 0.
        Assert.Equal (2, Data.GetEventItemsPurchased (0));
        Assert.Equal ("0 left", Label (cards[0], "quantityLabel"));

        // A sold-out card shows the prompt instead of opening the picker.
        cards[0].TryToBuy ();
        Assert.False (Menu ("PurchaseMenu").activeSelf);
        Assert.Equal ("This item is sold out.", Prompt.messageLabel.text);

        // The same event keeps the counts; a new one clears them before the cards read their stock.
        SpecialEventManager.Instance.GetAllEventContent (null);
        Assert.Equal ("0 left", Label (cards[0], "quantityLabel"));
        // Renaming the event in the stored JSON relies on EventJson always writing "Winter Frost".
        // The new name resets the count to "2 left" and is saved as the last event name.
        PlayFabStandIn.TitleData["SpecialEventData"] = PlayFabStandIn.TitleData["SpecialEventData"].Replace ("Winter Frost", "Spring Thaw");
        SpecialEventManager.Instance.GetAllEventContent (null);
        Assert.Equal ("2 left", Label (cards[0], "quantityLabel"));
        Assert.Equal ("Spring Thaw", Data.GetLastEventName ());
    }

    // S3
    [Fact]
    public void UnpaidCardPurchaseDeliversNothingAndFailuresShowTheirPrompt ()
    {
        Start (0);
        // The mail holds the 500-coin reward that a validated purchase would deliver.
        PutMail (new Reward (RewardType.COIN, 500));
        var card = CashCard ("coins.pile", CoinPack ());
        // TestAnswer is still false, so completion shows no prompt, adds no gold and leaves the
        // mail in place.
        card.OnIAPPurchaseComplete (new Product ("coins.pile"));
        Host.Run (1f);
        Assert.False (Prompt.isShown);
        Assert.Equal (0, Data.GetPlayerGold ());
        Assert.NotEmpty (PlayFabStandIn.UserData["Mail"]);

        // A user cancel shows nothing. Any other failure shows "UH OH!" with the reason's enum
        // name as the message.
        card.OnIAPPurchaseFailed (new Product ("coins.pile"), PurchaseFailureReason.UserCancelled);
        Assert.False (Prompt.isShown);
        card.OnIAPPurchaseFailed (new Product ("coins.pile"), PurchaseFailureReason.PaymentDeclined);
        Assert.Equal ("UH OH!", Prompt.titleLabel.text);
        Assert.Equal ("PaymentDeclined", Prompt.messageLabel.text);
    }

    [Fact]
    public void ValidatedCardPurchaseDeliversTheMail ()
    {
        Start (0);
        PutMail (new Reward (RewardType.COIN, 500));
        var card = CashCard ("coins.pile", CoinPack ());
        // With validation passing, the purchase delivers the mailed reward.
        PurchaseValidator.Instance.TestAnswer = true;
        card.OnIAPPurchaseComplete (new Product ("coins.pile"));
        Host.Run (1f);
        Assert.Equal ("Your purchase has been delivered to your mailbox.", Prompt.messageLabel.text);
        Assert.Equal (500, Data.GetPlayerGold ());
        Assert.Equal ("", PlayFabStandIn.UserData["Mail"]);
        // Delivery empties the mail to "" and calls the DisableSpecialOffer cloud script.
        Assert.Contains (PlayFabStandIn.CloudScriptCalls, c => c.FunctionName == "DisableSpecialOffer");

        // An empty mailbox delivers nothing more.
        MailboxManager.Instance.RequestMail ();
        Host.Run (1f);
        Assert.Equal (500, Data.GetPlayerGold ());
        Assert.Contains (PlayerAction.OnMailboxEmpty, actions);
    }

    [Fact]
    public void BundleAndPodBankDeliverOnlyWhenValidated ()
    {
        Start (0);
        var bundle = Build<BundlePurchaser> ("ZiggeeBundle", b => b.iapButton = b.gameObject.AddComponent<IAPButton> ());
        bundle.iapButton.productId = "bundle.ziggee";
        // Only the first line of the bundle's content label is checked.
        Assert.Equal ("+5000 HexCoins", bundle.contentLabel.text.Split ('\n')[0].Trim ());
        var offer = Build<PodBankOfferManager> ("PodBankOffer");
        var podBank = Build<PodBankPurchaser> ("PodBank", p => { p.iapButton = p.gameObject.AddComponent<IAPButton> (); p.podBankOfferManager = offer; });
        podBank.iapButton.productId = "podbank";
        // Half a second of host time is enough for the offer manager to show offerGroup.
        Host.Run (0.5f);
        Assert.True (Part (offer, "offerGroup").activeSelf);

        // Neither success callback grants anything while validation answers false: gold stays 0
        // and artifact 4 stays at level 0.
        bundle.OnPurchaseSuccess (new Product ("bundle.ziggee"));
        podBank.OnPurchaseSuccess (new Product ("podbank"));
        Host.Run (1f);
        Assert.Equal (0, Data.GetPlayerGold ());
        Assert.Equal (0, ArtifactDataManager.Instance.GetArtifactLevel (4));

        PurchaseValidator.Instance.TestAnswer = true;
        // A validated bundle grants 5000 coins and 20 Ziggee, and raises the ZiggeeBundle
        // statistic to 1.
        bundle.OnPurchaseSuccess (new Product ("bundle.ziggee"));
        Host.Run (1f);
        Assert.Equal (5000, Data.GetPlayerGold ());
        Assert.Equal (20, CharacterDataManager.Instance.GetCharacterQuantity ("Ziggee"));
        Assert.Equal (1, PlayFabStandIn.Statistics["ZiggeeBundle"]);

        // The pod bank's effects are asserted with no host time run in between. It sets artifact 4
        // to level 1, hides the offer, shows the unlock prompt and sets PurchasedPodBank to 1.
        podBank.OnPurchaseSuccess (new Product ("podbank"));
        Assert.Equal (1, ArtifactDataManager.Instance.GetArtifactLevel (4));
        Assert.False (Part (offer, "offerGroup").activeSelf);
        Assert.Equal ("Mr.Stemo's Pod Bank unlocked!", Prompt.messageLabel.text);
        Assert.Equal (1, PlayFabStandIn.Statistics["PurchasedPodBank"]);
    }

    // S4
    [Fact]
    public void AchievementsSignInAndTheLinkPromptAnswered ()
    {
        Start ();
        var achievements = Build<GameServicesButton> ("AchievementsButton");
        // Showing achievements signs the local user in and leaves the busy screen hidden.
        achievements.ShowAchievements ();
        Assert.True (Social.localUser.authenticated);
        Assert.False (BusyScreen.Instance.isShown);

        // Reachability is static state shared with later tests, so the finally block restores it
        // even when the assert fails.
        Application.internetReachability = NetworkReachability.NotReachable;
        try {
            achievements.ShowAchievements ();
            Assert.Equal ("Uh oh!", Prompt.titleLabel.text);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

        // A Shadow is added to the label's object before the host runs the button's first step.
        var link = Build<GameServicesLinkButton> ("LinkButton", b => b.textRenderer.gameObject.AddComponent<Shadow> ());
        // One step lets the button fill its label with "GOOGLE PLAY".
        Host.Step ();
        Assert.Equal ("GOOGLE PLAY", link.textRenderer.text);
        link.LinkAccount ();
        Assert.Equal ("Are you sure you want to link your Google Play account to this player?", Prompt.messageLabel.text);
        // Cancel closes the confirmation without linking. A second LinkAccount then confirms,
        // which shows success, hides the busy screen and stores PreferGameService = 1.
        Prompt.PressCancel ();
        Assert.False (Prompt.isShown);
        link.LinkAccount ();
        Prompt.PressConfirm ();
        Assert.Equal ("Success! Your account has been linked", Prompt.messageLabel.text);
        Assert.False (BusyScreen.Instance.isShown);
        Assert.Equal (1, PlayerPrefs.GetInt ("PreferGameService"));
    }

    // S5
    [Theory]
    [InlineData (true, "1.0", "2030-01-01T00:00:00", "WINTER FROST", true)]
    [InlineData (true, "999.0", "2030-01-01T00:00:00", "Update now", true)]
    [InlineData (true, "1.0", "2001-01-01T00:00:00", "Event ended", false)]
    public void EventButtonShowsTheEventByState (bool active, string minVersion, string endDate, string label, bool flashing)
    {
        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (active, minVersion, endDate, SpecialEventType.LootFarming);
        Start ();
        var button = Host.Find<SpecialEventButton> ();
        Assert.NotNull (button);
        // Case by case: with a supported version and a future end, the event name shows and the
        // flash is on. A minimum version of 999.0 shows "Update now" with the flash still on. A
        // past end date shows "Event ended" with no flash. The name is compared ignoring case
        // because it is stored as "Winter Frost".
        Assert.Equal (label, button.eventName.text, ignoreCase: true);
        Assert.Equal (flashing, button.buttonFlash.activeSelf);
        // The loot icon comes from eventLoot in every case.
        Assert.Equal ("PlasmaOrb", button.lootIcon.sprite.name);
    }

    [Fact]
    public void NoEventHidesTheButton ()
    {
        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (false, "1.0", "2030-01-01T00:00:00", SpecialEventType.LootFarming);
        Start ();
        Assert.Equal (SpecialEventStatus.Inactive, SpecialEventManager.Instance.state);
        // With the event inactive, Host.Find no longer finds the button that BuildMenu created.
        Assert.Null (Host.Find<SpecialEventButton> ());
    }

    [Fact]
    public void EventMenuOpensByTypeAndOutdatedAsksForTheUpdate ()
    {
        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (true, "1.0", "2030-01-01T00:00:00", SpecialEventType.LootFarming);
        Start ();
        var button = Host.Find<SpecialEventButton> ();
        button.ShowSpecialEventMenu ();
        Assert.True (Menu ("SpecialEventMenu").activeSelf);
        // A loot-farming event opens SpecialEventMenu with the event name in upper case.
        Assert.Equal ("WINTER FROST", Label (SpecialEventMenuManager.Instance, "eventNameLabel"));
        Assert.False (BusyScreen.Instance.isShown);

        PlayFabStandIn.Leaderboards["Dominance"] = new List<PlayerLeaderboardEntry> { new PlayerLeaderboardEntry { PlayFabId = "ACE", StatValue = 900 } };
        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (true, "1.0", "2030-01-01T00:00:00", SpecialEventType.CompetitiveLeaderboard);
        // The event type is changed in title data with no GetAllEventContent call first, and the
        // button then opens the leaderboard menu, which lists the Dominance board as "rank. id
        // score".
        button.ShowSpecialEventMenu ();
        Assert.True (Menu ("LeaderboardMenu").activeSelf);
        Assert.Equal ("1. ACE 900", Label (LeaderboardManager.Instance, "leaderboardLabel").Trim ());
        Assert.False (BusyScreen.Instance.isShown);

        PlayFabStandIn.TitleData["SpecialEventData"] = EventJson (true, "999.0", "2030-01-01T00:00:00", SpecialEventType.LootFarming);
        // The minimum version change is reloaded explicitly. Opening the menu then shows the
        // update prompt with a cancel button.
        SpecialEventManager.Instance.GetAllEventContent (null);
        button.ShowSpecialEventMenu ();
        Assert.Equal ("Uh oh!", Prompt.titleLabel.text);
        Assert.StartsWith ("A new version is available.", Prompt.messageLabel.text);
        Assert.True (Prompt.cancelButton.activeSelf);
    }

    static string EventJson (bool active, string minVersion, string endDate, SpecialEventType type)
    {
        // Every event this returns is named "Winter Frost", with PlasmaOrb loot and three levels.
        // The event shop test's rename depends on that name.
        var data = new SpecialEventData { eventActive = active, minAppVersion = minVersion, eventName = "Winter Frost", eventType = type,
            endDate = endDate, eventLoot = Loot.PlasmaOrb, levelCount = 3 };
        return JsonUtility.ToJson (data);
    }

    // S6
    [Fact]
    public void LoadSceneButtonLoadsByNameAndIndex ()
    {
        Start ();
        Build<LoadSceneButton> ("PlayButton").LoadScene ("Game");
        Host.Run (1f);
        // After loading Game, Host.Find finds no PlayerDataManager.
        Assert.Equal ("Game", SceneManager.GetActiveScene ().name);
        Assert.Null (Host.Find<PlayerDataManager> ());

        // A TransitionManager is built in the Game scene before loading by index; index 0 then
        // loads Menu.
        Build<TransitionManager> ("TransitionManager");
        Build<LoadSceneButton> ("HomeButton").LoadScene (0);
        Host.Run (1f);
        Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
    }

    [Fact]
    public void DropdownLabelsAreLocalized ()
    {
        Start ();
        var localizer = Build<DropdownLocalizer> ("SortDropdown", d => {
            // Eleven placeholder options are replaced in order by localized labels, and the
            // caption shows the first one.
            for (int i = 0; i < 11; i++) d.dropdown.options.Add (new Dropdown.OptionData ("?"));
        });
        Assert.Equal (new[] { "LEVEL", "RANK", "POWER", "HP", "COLOR", "COMBAT", "INTEL", "SUPPORT", "MEDIC", "QUANTITY", "RARITY" },
            localizer.dropdown.options.Select (o => o.text));
        Assert.Equal ("LEVEL", localizer.dropdown.captionText.text);
    }

    // Rules the picker rests on
    [Fact]
    public void PickerStopsAtTheItemsLeftAndPricesFromTheNextCost ()
    {
        Start (1000);
        var card = DailyHeroCard (1);
        var picker = PurchaseMenuManager.Instance;
        card.TryToBuy ();
        // Five increases stop at the 2 items left. The cost is 2 x 20 = 40, priced from the next
        // cost, and the increase button is disabled at that maximum.
        for (int i = 0; i < 5; i++) picker.IncreaseQuantity ();
        Assert.Equal ("2", Label (picker, "quantityLabel"));
        Assert.Equal ("40", Label (picker, "costLabel"));
        Assert.False (Part (picker, "increaseButton").GetComponent<Button> ().interactable);
        picker.DecreaseQuantity ();
        // Two decreases from 2 stop at 1.
        picker.DecreaseQuantity ();
        Assert.Equal ("1", Label (picker, "quantityLabel"));

        int[] got = null;
        picker.InitializePurchaseMenu (card, (q, c, a) => got = new[] { q, c, a });
        // Cancel closes the menu, and a Confirm after it neither calls the callback nor reopens
        // it.
        picker.Cancel ();
        picker.Confirm ();
        Assert.Null (got);
        Assert.False (Menu ("PurchaseMenu").activeSelf);

        var coins = Build<Purchasable> ("CoinCard", c => {
            c.initializeOnStart = true; c.purchaseType = PurchaseType.Coin; c.currency = Currency.HEXCRYSTAL;
            // inAppItemIndex 1 selects which coin offer the card shows.
            c.purchaseLimit = PurchaseLimit.Infinite; c.inAppItemIndex = 1;
        });
        picker.InitializePurchaseMenu (coins, (q, c, a) => got = new[] { q, c, a });
        picker.IncreaseQuantity ();
        picker.Confirm ();
        // One IncreaseQuantity still leaves the quantity at 1, and the callback gets 1, 45 and
        // 5000.
        Assert.Equal (new[] { 1, 45, 5000 }, got);
    }

    [Fact]
    public void CashCardNeverCallsBack ()
    {
        Start (1000);
        var card = CashCard ("coins.pile", CoinPack ());
        bool called = false;
        // A cash-priced card never reaches the callback, whether the menu is opened directly or
        // through TryToBuy.
        PurchaseMenuManager.Instance.InitializePurchaseMenu (card, (q, c, a) => called = true);
        PurchaseMenuManager.Instance.Confirm ();
        card.TryToBuy ();
        PurchaseMenuManager.Instance.Confirm ();
        Host.Run (1f);
        Assert.False (called);
        Assert.False (Menu ("PurchaseMenu").activeSelf);
        // The menu ends closed and the 1000 coins are untouched.
        Assert.Equal (1000, Data.GetPlayerGold ());
    }
}
