// The start: does Unity's part for the game's scripts. It builds the scenes the code loads by name
// ("Menu", "Game", "Intro") as the scene files would hold them, loads "Menu", runs the frame loop
// and presses the buttons typed on standard input, one a line as `Component.Method [argument]`,
// running a simulated second after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    // A scene object: created inactive so the serialized fields are set before Awake, as a scene loads.
    static T Add<T> (string name, Action<T> set = null, Transform parent = null) where T : Component
    {
        var go = new GameObject (name);
        go.SetActive (false);
        if (parent != null) go.transform.SetParent (parent);
        var c = go.AddComponent<T> ();
        // Host.Wire runs before the caller's set, so any field the lambda assigns overrides what
        // Wire put there, and both happen while the object is still inactive.
        Host.Wire (c);
        set?.Invoke (c);
        // Activation comes last and each object is activated before the next one is made, so Awake
        // runs in creation order; a later Add can read an Instance that an earlier one set up.
        go.SetActive (true);
        return c;
    }

    /// <summary>
    /// Unlike Add, this does not activate the prefab, and Wire runs before set so the caller's
    /// values win.
    /// </summary>
    static GameObject Prefab<T> (string name, Action<T> set = null) where T : Component
    {
        var prefab = Host.Prefab (name, typeof (T));
        Host.Wire (prefab.GetComponent<T> ());
        set?.Invoke (prefab.GetComponent<T> ());
        return prefab;
    }

    /// <summary>
    /// A panel starts inactive by default, the state of a closed menu; a null parent leaves it at
    /// the scene root, as with the FortuneWheel object and the Super buttons.
    /// </summary>
    static GameObject Panel (string name, Transform parent, bool active = false)
    {
        var go = new GameObject (name);
        go.transform.SetParent (parent);
        go.SetActive (active);
        return go;
    }

    static GameObject[] Parts (Component c, string name, int n, bool active = true)
    {
        // Children are named after the base name plus their index: Parts(c, "Star", 3) makes
        // Star0, Star1 and Star2 under c, all active unless active is false.
        return Enumerable.Range (0, n).Select (i => Panel (name + i, c.transform, active)).ToArray ();
    }

    /// <summary>
    /// Each Text sits on its own active child from Parts, so labels[i] is the Text on child name +
    /// i.
    /// </summary>
    static Text[] Labels (Component c, string name, int n) { return Parts (c, name, n).Select (g => g.AddComponent<Text> ()).ToArray (); }

    // A button the code hides through its parent sits in a row of its own.
    static void InRow (Component c) { c.transform.SetParent (Panel (c.name + "Row", c.transform.parent, true).transform); }

    static void Card (HeroCard c)
    {
        // Sizes: five colors, four rarities, five stars and five active stars, three statuses and
        // four skill labels. assignButton and the four hidden objects are used, not created, so
        // they must already be set when Card runs.
        c.colors = Parts (c, "Color", 5);
        c.rarityCards = Parts (c, "Rarity", 4);
        c.stars = Parts (c, "Star", 5);
        c.activeStars = Parts (c, "ActiveStar", 5);
        c.statusLabels = Parts (c, "Status", 3);
        c.expeditionStatsLabel = Labels (c, "Skill", 4);
        c.assignButton.AddComponent<Button> ();
        c.menuButton = c.gameObject.AddComponent<MenuButton> ();
        c.gameObject.AddComponent<LayoutElement> ();
        foreach (var hidden in new[] { c.optionsPanel, c.selectedIcon, c.dim, c.glow }) hidden.SetActive (false);
    }

    // What both scenes hold: the managers and the menus (inactive panels) under MenuEventManager.
    static Transform Common (params string[] menuNames)
    {
        // Every menu panel is a child of MenuEventManager's object, so menus.Find(name) reaches it
        // later, as with EventShopMenu and MobBossResultsMenu.
        var menus = Add<MenuEventManager> ("MenuEventManager").transform;
        // Both scenes call Rewards, so every scene's menu list also gets a RewardManager panel.
        foreach (var n in menuNames.Append ("RewardManager")) Panel (n, menus);
        // These managers need no field setup, so they get Add's inactive, wire, activate steps
        // through the non-generic AddComponent(Type).
        foreach (var t in new[] { typeof (GameSettings), typeof (GameManager), typeof (GameConfig), typeof (PlayerActionTracker),
            typeof (ServerTime), typeof (QuickPrompter), typeof (TransitionManager), typeof (DialogMenu), typeof (DialogTriggerManager),
            typeof (RippleEffect), typeof (DominationEventManager), typeof (SeasonalEventManager) }) {
            var go = new GameObject (t.Name);
            go.SetActive (false);
            Host.Wire (go.AddComponent (t));
            go.SetActive (true);
        }
        Add<GenericPromptManager> ("GenericPromptManager");
        Add<BusyScreen> ("BusyScreen");
        Add<SpecialEventManager> ("SpecialEventManager");
        Add<StaminaManager> ("StaminaManager");
        // MobBossManager shares PlayFabManager's object and is added inside set, so it is present
        // before that object first activates.
        Add<PlayFabManager> ("PlayFabManager", p => p.gameObject.AddComponent<MobBossManager> ());
        Add<CharacterDataUtility> ("CharacterDataUtility");
        Add<CharacterDataManager> ("CharacterDataManager");
        Add<LootDataUtility> ("LootDataUtility");
        Add<LootDataManager> ("LootDataManager");
        Add<TechDataManager> ("TechDataManager");
        Add<AbilityManager> ("AbilityManager");
        Add<ArtifactDataManager> ("ArtifactDataManager");
        Add<PartyDataManager> ("PartyDataManager");
        return menus;
    }

    // the player's data, its resource bar and the reward screen (its panel is the menu "RewardManager")
    static void Rewards ()
    {
        Add<LevelUpManager> ("LevelUpManager");
        // The resources renderer is made before PlayerDataManager so the reference is in place
        // before PlayerDataManager's Awake.
        var resources = Add<PlayerResourcesRenderer> ("PlayerResourcesRenderer");
        Add<PlayerDataManager> ("PlayerDataManager", p => p.playerResourcesRenderer = resources);
        Add<RewardManager> ("RewardScreen", r => {
            r.rewardCardPrefab = Prefab<RewardCard> ("RewardCard");
            // Eight card slots, Slot0 to Slot7.
            r.cardSlots = Parts (r, "Slot", 8).Select (o => o.transform).ToArray ();
            // There is one chest for each Rarity name, in the order Enum.GetNames gives, so
            // chests[i] and chestBouncers[i] refer to the same object, with its Animator and
            // Tweener.
            r.chests = Enum.GetNames (typeof (Rarity)).Select (n => Panel (n + "Chest", r.transform, true).AddComponent<Animator> ().gameObject).ToArray ();
            r.chestBouncers = r.chests.Select (c => c.AddComponent<Tweener> ()).ToArray ();
            r.parcel = Panel ("Parcel", r.transform, true).AddComponent<Animator> ().gameObject;
            r.parcelBouncer = r.parcel.AddComponent<Tweener> ();
            r.menuButton = r.gameObject.AddComponent<MenuButton> ();
        });
    }

    static void BuildMenu ()
    {
        // Seven menu panels, plus the RewardManager panel that Common adds.
        var menus = Common ("PurchaseMenu", "SpecialEventMenu", "EventShopMenu", "LeaderboardMenu", "BulletinMenu", "MobBossMenu", "ArtifactInspectorMenu");
        Add<MissionManager> ("MissionManager");
        // One loot type, medals, with the one quantity label it needs.
        Add<LootPanelManager> ("LootPanel", l => { l.lootTypes = new[] { Loot.Medal }; l.quantityLabels = Labels (l, "Medals", 1); });
        // HeroStatsMenu is switched off only after Add has activated it, so it has already woken
        // and then sits closed under the menus.
        Add<HeroStatsManager> ("HeroStatsMenu", null, menus).gameObject.SetActive (false);
        // The one HeroCard prefab serves as the panel's template and as the AssignmentCard's
        // originalCard.
        var cardPrefab = Prefab<HeroCard> ("HeroCard", Card);
        Add<HeroPanelManager> ("HeroPanelManager", h => {
            h.heroCardTemplate = cardPrefab;
            // Three team cards, Team0 to Team2, are placed at x 0, 300 and 600 under teamRoot,
            // which must already be set. They sit under the still inactive panel, so their Awake
            // waits until the panel activates.
            h.teamCardList = Enumerable.Range (0, 3).Select (i => Add<HeroCard> ("Team" + i, c => {
                Card (c);
                c.transform.position = new Vector3 (300 * i, 0, 0);
            }, h.teamRoot.transform)).ToList ();
            // The assignment view is hidden before the AssignmentCard and its origin are made
            // inside it.
            h.assignmentView.SetActive (false);
            var origin = (RectTransform) Panel ("AssignmentOrigin", h.assignmentView.transform, true).transform;
            Add<AssignmentCard> ("AssignmentCard", a => { a.originalCard = cardPrefab.GetComponent<HeroCard> (); a.origin = origin; }, h.assignmentView.transform);
        });
        Rewards ();

        // the menu screens
        Add<DailyRewardsManager> ("DailyRewards", d => Host.Set (d, "dailyRewardCardTemplate", Prefab<DailyRewardCard> ("DailyRewardCard").GetComponent<DailyRewardCard> ()));
        // The wheel menu sits under a root-level FortuneWheel object that ResourcesManager holds
        // in its resources list, and both start inactive.
        var wheelResource = Panel ("FortuneWheel", null);
        var wheelMenu = Panel ("FortuneWheelMenu", wheelResource.transform);
        Add<ResourcesManager> ("ResourcesManager", r => Host.Set (r, "resources", new List<GameObject> { wheelResource }));
        // The Wheel is made under the inactive wheel menu, so Add's activation does not make it
        // active in the hierarchy and its Awake waits. Its eight item renderers are made at the
        // scene root.
        var wheel = Add<FortuneWheel> ("Wheel", w => {
            w.itemRenderers = Enumerable.Range (0, 8).Select (i => Add<FortuneWheelItemRenderer> ("Item" + i)).ToList ();
            Host.Set (w, "minSpinForce", 600f);
            Host.Set (w, "maxSpinForce", 1600f);
            Host.Set (w, "maxDrag", 1500f);
        }, wheelMenu.transform);
        // The manager is given the menu root and the wheel, both still inactive in the hierarchy
        // at this point.
        Add<FortuneWheelManager> ("FortuneWheelManager", m => { Host.Set (m, "menuRoot", wheelMenu); Host.Set (m, "fortuneWheel", wheel); });
        Add<FortuneWheelButton> ("FortuneWheelButton");
        // The button is made first so StarterPackManager holds it before its own Awake.
        var starterButton = Add<StarterPackButtonHandler> ("StarterPackButton");
        Add<StarterPackManager> ("StarterPackManager", m => {
            Host.Set (m, "buttonHandler", starterButton);
            Host.Set (m, "starterPackCardTemplate", Prefab<StarterPackCard> ("StarterPackCard").GetComponent<StarterPackCard> ());
        });
        Add<AdsButton> ("AdsButton");
        Add<DemoResetButton> ("DemoReset");

        // the shop and services
        Add<PurchaseMenuManager> ("PurchaseMenuManager");
        Add<MailboxManager> ("MailboxManager");
        Add<AnalyticsManager> ("AnalyticsManager");
        Add<GameServicesManager> ("GameServicesManager");
        Add<LeaderboardManager> ("LeaderboardManager");
        Add<SpecialEventMenuManager> ("SpecialEventMenuManager");
        // SpecialEventManager.Instance is read after Common has created and activated that
        // manager.
        Host.Set (SpecialEventManager.Instance, "specialEventButton", Add<SpecialEventButton> ("SpecialEventButton"));
        Add<Purchasable> ("ChestCard", c => { c.initializeOnStart = true; c.purchaseType = PurchaseType.Chest; c.rarity = Rarity.RARE; c.currency = Currency.HEXCOIN; c.purchaseLimit = PurchaseLimit.Infinite; });
        Add<Purchasable> ("CoinCard", c => { c.initializeOnStart = true; c.purchaseType = PurchaseType.Coin; c.currency = Currency.HEXCRYSTAL; c.purchaseLimit = PurchaseLimit.Infinite; c.inAppItemIndex = 1; });
        // Only the cash card carries an IAPButton. It is added in set, so the product id is there
        // before the card activates.
        Add<Purchasable> ("CashCard", c => {
            c.initializeOnStart = true; c.purchaseType = PurchaseType.Coin; c.currency = Currency.CASH; c.purchaseLimit = PurchaseLimit.Infinite;
            c.gameObject.AddComponent<IAPButton> ().productId = "coins.pile";
        });
        // The two event shop cards go under the inactive EventShopMenu, so they wake only when
        // that menu opens. The list keeps index order.
        var eventShop = menus.Find ("EventShopMenu");
        Host.Set (SpecialEventManager.Instance, "eventShopCards", Enumerable.Range (0, 2).Select (i => Add<Purchasable> ("EventShopCard" + i, null, eventShop)).ToList ());
        // Each IAP purchaser gets its IAPButton on its own object, with the product id set before
        // activation.
        Add<BundlePurchaser> ("ZiggeeBundle", b => { b.iapButton = b.gameObject.AddComponent<IAPButton> (); b.iapButton.productId = "bundle.ziggee"; });
        // The offer manager is made before PodBank so the purchaser can hold it.
        var offer = Add<PodBankOfferManager> ("PodBankOffer");
        Add<PodBankPurchaser> ("PodBank", p => { p.iapButton = p.gameObject.AddComponent<IAPButton> (); p.iapButton.productId = "podbank"; p.podBankOfferManager = offer; });
        Add<GameServicesButton> ("AchievementsButton");
        Add<GameServicesLoginButton> ("LoginButton");
        // textRenderer must already be set when set runs, since a Shadow is added to its object.
        Add<GameServicesLinkButton> ("LinkButton", b => b.textRenderer.gameObject.AddComponent<Shadow> ());
        Add<LoadSceneButton> ("PlayButton");
        // Eleven "?" options are added to the dropdown, which must already exist on the component
        // when set runs.
        Add<DropdownLocalizer> ("SortDropdown", d => { for (int i = 0; i < 11; i++) d.dropdown.options.Add (new Dropdown.OptionData ("?")); });

        // news and the Mob Boss
        Add<BulletinManager> ("Bulletin", b => { InRow (b.infoButton); Host.Wire (b.subcontentTemplate.AddComponent<SubcontentRenderer> ()); });
        // As with the bulletin's info button, the play button moves into a row of its own and the
        // prize template gets its wired PrizeTier before the screen activates.
        Add<MobBossMenu> ("MobBossScreen", m => { InRow (m.playButton); Host.Wire (m.prizeTemplate.AddComponent<PrizeTier> ()); });
        Add<EventCombatSetupManager> ("EventCombatSetupManager");

        // missions and artifacts
        Add<MissionDetailsManager> ("MissionDetailsMenu", d => { d.skillIcons = Parts (d, "SkillIcon", 4); d.skillLabels = Labels (d, "SkillLabel", 4); }, menus)
            .gameObject.SetActive (false);
        // Unlike MissionDetailsMenu above, MissionMenu stays active under the menus after Add.
        Add<MissionListManager> ("MissionMenu", m => m.entryTemplate = Prefab<MissionEntry> ("MissionEntry"), menus);
        Add<ArtifactPanelManager> ("ArtifactPanel", a => a.artifactBlockTemplate = Prefab<ArtifactBlock> ("ArtifactBlock"));
        // The requirement renderers, tweeners and delta renderer are made as children of the still
        // inactive inspector, so their Awake runs only when the inspector itself activates.
        Add<ArtifactInspector> ("ArtifactInspector", i => {
            i.medalsRequirementRenderer = Add<ArtifactRequirementRenderer> ("Medals", null, i.transform);
            i.hexcoinRequirementRenderer = Add<ArtifactRequirementRenderer> ("Coins", null, i.transform);
            i.loot0RequirementRenderer = Add<ArtifactRequirementRenderer> ("Loot0", null, i.transform);
            i.loot1RequirementRenderer = Add<ArtifactRequirementRenderer> ("Loot1", null, i.transform);
            i.upgradeBounce = Add<Tweener> ("UpgradeBounce", null, i.transform);
            i.upgradeFlash = Add<Tweener> ("UpgradeFlash", null, i.transform);
            i.levelUpDeltaRenderer = Add<LevelUpDeltaRenderer> ("LevelUpDelta", null, i.transform);
        });

        // canvas groups
        Add<CanvasRoot> ("Canvas");
        // ScrollSwipeManager is added to the HeroScroll object and wired inside set, so it
        // activates with the scroll handler.
        Add<ScrollHandler> ("HeroScroll", s => Host.Wire (s.scrollSwipeManager = s.gameObject.AddComponent<ScrollSwipeManager> ()));
    }

    // ---- the Game scene: combat ----

    static Character Stats (int hp, int power = 15, int defense = 5) =>
        new Character { name = "Unit", hp = hp, power = power, defense = defense, colorType = ColorType.Red, shots = 2, superValue = 30, specialAttackTurn = 2, super = SuperAttack.BARRAGE };

    static GameObject Action<T> (SpawnPool pool, string name, ActionIntent intent) where T : CharacterAction
    {
        // An action prefab records its intent and the name of its pool, then is registered in that
        // pool. The returned prefab is what callers use as an attack.
        return Prefab<T> (name, a => { Host.Set (a, "actionIntent", intent); Host.Set (a, "poolName", pool.poolName); pool.AddPrefab (a.gameObject); });
    }

    // a grid unit prefab of the Tiles pool, named as its SpawnType, with its stats a level
    static T Unit<T> (SpawnPool pool, string name, string tag, BlockType type, Action<T> set = null) where T : TileCharacter
    {
        // Unlike Add, Wire runs after the caller's set here, so it sees every field the unit was
        // given.
        var p = Host.Prefab (name);
        p.tag = tag;
        var flasher = p.AddComponent<CharacterFlasher> ();
        Host.Wire (flasher);
        var c = p.AddComponent<T> ();
        var stats = ScriptableObject.CreateInstance<CharacterStats> ();
        // Three stat rows with hp 100, 150 and 200; the other stats are Stats' defaults (power 15,
        // defense 5).
        stats.statList = new List<Character> { Stats (100), Stats (150), Stats (200) };
        c.blockType = type;
        c.flasher = flasher;
        // Attacks spawn from one active child named spawnPoint.
        c.attackSpawnPoints = new List<Transform> { Panel ("spawnPoint", p.transform, true).transform };
        Host.Set (c, "root", p.transform);
        Host.Set (c, "characterStats", stats);
        set?.Invoke (c);
        Host.Wire (c);
        pool.AddPrefab (p);
        return c;
    }

    // the pools of effects, attacks and grid units; gives the war pods' shot
    static Transform Pools ()
    {
        // The pools are reset each time the Game scene is built, then created again by name.
        PoolManager.Reset ();
        var effects = PoolManager.Pools.Create ("Effects");
        // Text and bonus effects are plain prefabs; the effects after them carry their components.
        foreach (var n in new[] { "ImmuneText", "ResistText", "BurnBonus", "CryoBonus", "ShockBonus", "AcidBonus", "HealEffect" })
            effects.AddPrefab (Host.Prefab (n));
        effects.AddPrefab (Prefab<DamageRenderer> ("DamageText"));
        effects.AddPrefab (Prefab<Explosion> ("Explosion"));
        effects.AddPrefab (Prefab<StatusEffectRenderer> ("StatusEffectRenderer"));
        effects.AddPrefab (Prefab<Shield> ("Shield"));
        effects.AddPrefab (Prefab<EnemyHealthBar> ("EnemyHealthBar"));
        effects.AddPrefab (Prefab<CoinRenderer> ("CoinEffect"));
        effects.AddPrefab (Prefab<Thrusters> ("Thrusters"));

        var attacks = PoolManager.Pools.Create ("Attacks");
        // Shot is returned for the war pods and EnemyShot goes to the Shotty enemy. SplashOrb and
        // BARRAGE are only registered; BARRAGE has the same name as the super that Stats sets.
        var shot = Action<CharacterAction> (attacks, "Shot", ActionIntent.ATTACK);
        var enemyShot = Action<CharacterAction> (attacks, "EnemyShot", ActionIntent.ATTACK);
        Action<CharacterAction> (attacks, "SplashOrb", ActionIntent.SPLASHDAMAGE);
        Action<CharacterAction> (attacks, "BARRAGE", ActionIntent.SUPERDAMAGE);

        var specials = PoolManager.Pools.Create ("SpecialActions");
        // These two special actions are what the ShiftyBlock and EnergyBlock prefabs below hold.
        var shifty = Action<ShiftyBlockAction> (specials, "ShiftyAction", ActionIntent.NONE);
        var energy = Action<FullEnergyBonus> (specials, "FullEnergy", ActionIntent.ENERGYBOOST);

        // Tile prefabs are named after SpawnType values such as Shotty and RedBlock, and are
        // tagged Enemy or Block.
        var tiles = PoolManager.Pools.Create ("Tiles");
        Unit<Enemy> (tiles, "Shotty", "Enemy", BlockType.ENEMY, e => e.attack = enemyShot.transform);
        Unit<Block> (tiles, "RedBlock", "Block", BlockType.BLOCK);
        Unit<SpecialBlock> (tiles, "ShiftyBlock", "Block", BlockType.BLOCK, b => Host.Set (b, "specialAction", shifty));
        Unit<SpecialBlock> (tiles, "EnergyBlock", "Block", BlockType.BLOCK, b => Host.Set (b, "specialAction", energy));
        return shot.transform;
    }

    /// <summary>
    /// TitleData sets this before any scene is built; BuildGame reads levels[0] from it.
    /// </summary>
    static ChapterData chapter;

    /// <summary>
    /// Every level costs 5 stamina and puts each spawn in wave 1 with easy, medium and hard levels
    /// 1, 2 and 3. For example, (Shotty, 1), (RedBlock, 3) gives two SpawnData entries. First-win
    /// rewards are 30 crystals and rewards are 50 coins.
    /// </summary>
    static LevelData Level (string name, LevelType type, GamePlayType play, int index, params (SpawnType spawn, int quantity)[] wave)
    {
        var l = ScriptableObject.CreateInstance<LevelData> ();
        l.name = name;
        l.levelType = type;
        l.gamePlayType = play;
        l.levelIndex = index;
        l.staminaCost = 5;
        l.spawnDatas = wave.Select (w => new SpawnData { wave = 1, spawn = w.spawn, quantity = w.quantity, easyLevel = 1, mediumLevel = 2, hardLevel = 3 }).ToList ();
        l.hasFirstWinRewards = true;
        l.firstWinRewards = new List<Reward> { new Reward (RewardType.CRYSTAL, 30) };
        l.rewards = new List<Reward> { new Reward (RewardType.COIN, 50) };
        return l;
    }

    static void BuildGame ()
    {
        // Four result menus here, plus the RewardManager panel from Common.
        var menus = Common ("VictoryMenu", "DefeatMenu", "EndlessResultsMenu", "MobBossResultsMenu");
        Rewards ();
        // Pools runs after Rewards, and the war pods later take the Shot transform it returns.
        var shot = Pools ();
        // no level chosen (the Play button): the first campaign level
        if (GameManager.Instance.GetCurrentLevelData () == null) GameManager.Instance.SetLevelData (chapter.levels[0]);
        Add<ChapterManager> ("ChapterManager", c => Host.Set (c, "chapters", new List<ChapterData> { chapter }));
        Add<QuickLootRewardDataManager> ("QuickLootRewardDataManager");
        Add<QuickLootTimeDataManager> ("QuickLootTimeDataManager");
        Add<TimeDilationManager> ("TimeDilationManager");
        Add<TurnAnnouncerManager> ("TurnAnnouncerManager");
        Add<HorcruxManager> ("HorcruxManager");
        Add<PlayerController> ("PlayerController");
        // Three active Super buttons at the scene root are made before CharacterSuperManager, so
        // its field is set before its Awake.
        var superButtons = Enumerable.Range (0, 3).Select (i => Panel ("Super" + i, null, true).AddComponent<Button> ()).ToList ();
        Add<CharacterSuperManager> ("CharacterSuperManager", s => Host.Set (s, "superButtons", superButtons));
        Add<SuperAnnouncementManager> ("SuperAnnouncementManager");
        Add<Targeter> ("Targeter");
        Add<Dominance.DominanceShop> ("DominanceShop");
        Add<Dominance.DominanceManager> ("DominanceManager");
        Add<TotalDamageManager> ("TotalDamageManager");
        Add<HealthMeterManager> ("HealthMeterManager");
        // Three pods stand at x 0, 1 and 2 and y -5, each tagged Player, with the Shot attack, one
        // spawn point and its own wired flasher. InitializeStats is called while each pod is still
        // inactive, with hp 100, power 20, defense 5 and a second argument of 1.
        var pods = Enumerable.Range (0, 3).Select (i => (CombatCharacter) Add<WarPod> ("Pod" + i, p => {
            p.gameObject.tag = "Player";
            p.transform.position = new Vector3 (i, -5, 0);
            Host.Set (p, "blockType", BlockType.WARPOD);
            Host.Set (p, "root", p.transform);
            p.attack = shot;
            p.attackSpawnPoints = new List<Transform> { Panel ("spawnPoint", p.transform, true).transform };
            p.flasher = p.gameObject.AddComponent<CharacterFlasher> ();
            Host.Wire (p.flasher);
            p.InitializeStats (Stats (100, 20, 5), 1);
        })).ToList ();
        // The pods exist before BattleTeamManager, so its list is filled before its Awake.
        Add<BattleTeamManager> ("BattleTeamManager", b => b.warPods = pods);
        Add<SpawnManager> ("SpawnManager");
        Add<CombatManager> ("CombatManager");
        Add<EndGameManager> ("EndGame", e => {
            // Three stars start hidden, three gray stars shown and three difficulty labels hidden.
            e.stars = Parts (e, "Star", 3, false);
            e.grayStars = Parts (e, "GrayStar", 3);
            e.difficultyLabels = Parts (e, "Difficulty", 3, false);
        });
        // The doubler sits in the inactive MobBossResultsMenu, so it wakes only when that menu
        // opens.
        Add<ScoreDoublerButton> ("ScoreDoubler", null, menus.Find ("MobBossResultsMenu"));
        Add<CanvasGroupController> ("VictoryBanner", c => {
            c.showOnEvents = new[] { PlayerAction.OnViewVictoryPage };
            c.hideOnEvents = new[] { PlayerAction.OnViewDefeatPage };
        });
    }

    // ---- the server's title data, as its host would put it in, and the level assets ----

    static void TitleData ()
    {
        // The boss level has index 0 and two Shotty enemies. It is stored at the same path that
        // MobBossEventData's levelPath names.
        var boss = Level ("Gorgon", LevelType.Event, GamePlayType.MobBossEndless, 0, (SpawnType.Shotty, 2));
        Host.Asset ("LevelData/MobBoss/Gorgon", boss);
        // The end date is three days ahead in TimeTools format. The prize thresholds are 1000 and
        // 50000, and the MobTotalScore entry below is 25000, so the first threshold is passed and
        // the second is not.
        PlayFabStandIn.TitleData["MobBossEventData"] = JsonUtility.ToJson (new MobBossData {
            eventActive = true, minAppVersion = "1.0.0", bossName = "Gorgon", levelPath = "LevelData/MobBoss/Gorgon",
            endDate = TimeTools.ConvertDateTimeToString (DateTime.Now.AddDays (3)), rewardList = new List<MobBossData.Prize> {
                new MobBossData.Prize { threshold = 1000, reward = new Reward (RewardType.COIN, 500) },
                new MobBossData.Prize { threshold = 50000, reward = new Reward (RewardType.CRYSTAL, 50) } } });
        PlayFabStandIn.Leaderboards["MobTotalScore"] = new List<PlayerLeaderboardEntry> { new PlayerLeaderboardEntry { StatValue = 25000 } };
        // Unlike the mob boss data, this end date is seven days ahead in the invariant sortable
        // "s" format.
        PlayFabStandIn.TitleData["SpecialEventData"] = JsonUtility.ToJson (new SpecialEventData {
            eventActive = true, minAppVersion = "1.0", eventName = "Winter Frost", eventType = SpecialEventType.LootFarming,
            endDate = DateTime.Now.AddDays (7).ToString ("s", CultureInfo.InvariantCulture), eventLoot = Loot.PlasmaOrb, levelCount = 3 });
        // The shop sells a rare hero for 5 PlasmaOrb loot, up to 2, and PlasmaOrb loot for 2
        // HEXCRYSTAL, up to 10. PlasmaOrb is also the special event's loot.
        PlayFabStandIn.TitleData["EventShopData"] = JsonUtility.ToJson (new SpecialEventManager.EventShopData { items = new List<PurchasableData> {
            new PurchasableData { purchaseType = PurchaseType.Hero, heroName = Google2u.CharacterNameDB.rowIds.Chloe, rarity = Rarity.RARE,
                purchaseLimit = PurchaseLimit.EventLimited, totalItems = 2, cost = 5, currency = Currency.LOOT, lootCurrency = Loot.PlasmaOrb },
            new PurchasableData { purchaseType = PurchaseType.Loot, loot = Loot.PlasmaOrb, purchaseLimit = PurchaseLimit.EventLimited,
                totalItems = 10, cost = 2, currency = Currency.HEXCRYSTAL } } });
        // One news item, an hour old; its Body is a JSON NewsPacket, not plain text.
        PlayFabStandIn.TitleNews.Add (new TitleNewsItem { Title = "Welcome", Timestamp = DateTime.UtcNow.AddHours (-1),
            Body = JsonUtility.ToJson (new NewsPacket { days = 1, hasTitle = true, titleLabel = new List<string> { "Welcome, Commander!" } }) });
        // the campaign's level assets, where Resources.Load finds them
        chapter = ScriptableObject.CreateInstance<ChapterData> ();
        // Ten campaign levels, C0L0 to C0L9, each with one Shotty and three RedBlocks, stored by
        // name under LevelData/Chapter 0/.
        chapter.levels = Enumerable.Range (0, 10).Select (i => Level ("C0L" + i, LevelType.MainCampaign, GamePlayType.Random, i,
            (SpawnType.Shotty, 1), (SpawnType.RedBlock, 3))).ToList ();
        foreach (var l in chapter.levels) Host.Asset ("LevelData/Chapter 0/" + l.name, l);
    }

    // ---- pressing a button ----

    static object Arg (string text, Type type)
    {
        // A nullable parameter is parsed as its underlying type, so int? takes "5" as 5.
        type = Nullable.GetUnderlyingType (type) ?? type;
        if (type == typeof (string)) return text;
        // Enum names match without regard to case, so "rare" gives Rarity.RARE.
        if (type.IsEnum) return Enum.Parse (type, text, true);
        // Other types go through Convert with the invariant culture, so "1.5" means one and a half
        // on any machine. Text that does not convert throws, and Press catches that.
        return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
    }

    static void Press (string line)
    {
        // The line is split only at the first space, so the argument may hold spaces: "A.B hello
        // world" calls B with "hello world".
        string[] parts = line.Split (new[] { ' ' }, 2);
        string[] name = parts[0].Split ('.');
        string arg = parts.Length > 1 ? parts[1].Trim () : null;
        if (name.Length != 2) { Console.WriteLine ("> " + line + ": write Component.Method [argument]"); return; }
        // A type-name match wins over an object-name match, so "PlayButton" reaches the
        // LoadSceneButton through its object's name. Only objects found live can be pressed.
        var live = UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ();
        var target = live.FirstOrDefault (c => c.GetType ().Name == name[0]) ?? live.FirstOrDefault (c => c.name == name[0]);
        if (target == null) { Console.WriteLine ("> " + line + ": no live " + name[0] + " in the scene"); return; }
        // Overloads are tried in reflection order, and only the first one that fits and parses is
        // called.
        foreach (var m in target.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance).Where (m => m.Name == name[1])) {
            var ps = m.GetParameters ();
            int given = arg == null ? 0 : 1;
            // An overload fits when it takes at least the given arguments and every parameter
            // after them is optional. With no argument, Foo() or Foo(int x = 0) fits but Foo(int
            // x) does not.
            if (ps.Length < given || ps.Skip (given).Any (p => !p.IsOptional)) continue;
            // Optional parameters keep their defaults; the typed argument replaces only the first.
            object[] args = ps.Select (p => p.DefaultValue).ToArray ();
            // If the argument does not parse for this overload, the next overload is tried.
            try { if (arg != null) args[0] = Arg (arg, ps[0].ParameterType); }
            catch (Exception) { continue; }
            try {
                // An exception thrown inside the method arrives wrapped in
                // TargetInvocationException and is printed as the inner exception.
                object result = m.Invoke (target, args);
                Console.WriteLine ("> " + line + (m.ReturnType == typeof (void) ? ": done" : ": returned " + (result ?? "null")));
            }
            catch (TargetInvocationException e) { Console.WriteLine ("> " + line + ": threw " + e.InnerException); }
            // Press returns after the first invoked overload, even when it threw.
            return;
        }
        // This is reached only when no overload fit.
        Console.WriteLine ("> " + line + ": " + name[0] + " has no public method " + name[1] + (arg == null ? " without an argument" : " taking '" + arg + "'"));
    }

    static void Main ()
    {
        // Saves go under the temp folder, so files such as ArtifactSaveData persist there between
        // runs.
        Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "example-save");
        Directory.CreateDirectory (Application.persistentDataPath);
        // TitleData runs before any scene because BuildGame reads chapter.
        TitleData ();
        SceneManager.Register ("Menu", BuildMenu);
        SceneManager.Register ("Game", BuildGame);
        // The Intro scene holds only a transition manager and a continue button.
        SceneManager.Register ("Intro", () => { Add<TransitionManager> ("TransitionManager"); Add<LoadSceneButton> ("ContinueButton"); });
        SceneManager.LoadScene ("Menu");
        Host.Run (1f);
        string line;
        while ((line = Console.ReadLine ()) != null) {
            line = line.Trim ();
            // Blank lines and lines starting with # are skipped, so an input file can carry notes.
            if (line.Length == 0 || line.StartsWith ("#")) continue;
            Press (line);
            Host.Run (1f);
        }
    }
}
