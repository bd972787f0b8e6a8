/*
 * Tests for the Menu scene's hero collection panel, hero stats screen, mission list and mission
 * details, mission log row and artifact inspector, driven through the same methods that taps and
 * drags call. Most tests call Start, which rebuilds the scene through BuildMenu and stores the
 * panel, details and menu objects in fields that Collection, CardOf and SaveParty then read, so
 * Start must run before those helpers. The tests seed cards, loot and gold through the data
 * managers, act on cards, entries and the inspector, and then check labels, active flags and the
 * party save file read back from disk. One test writes that save file before Start so that the
 * loaded scene starts from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google2u;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HeroesTests : SceneTest
{
    /// <summary>
    /// Reassigned by BuildMenu on every Start, so after a second Start in a test they point at the
    /// rebuilt objects.
    /// </summary>
    HeroPanelManager panel;
    MissionDetailsManager details;
    GameObject statsMenu, inspectorMenu;

    /// <summary>A hero card as its prefab holds it: five colours and the buttons, its panels hidden.</summary>
    static void Card (HeroCard c)
    {
        CardParts (c, 5);
        // The assign button needs a Button component because the examine test reads its
        // interactable flag.
        c.assignButton.AddComponent<Button> ();
        c.menuButton = c.gameObject.AddComponent<MenuButton> ();
        c.gameObject.AddComponent<LayoutElement> ();
        foreach (var hidden in new[] { c.optionsPanel, c.selectedIcon, c.dim, c.glow }) hidden.SetActive (false);
    }

    /// <summary>
    /// The Menu scene's hero, mission and artifact screens as the host builds them. Menus shown by
    /// name sit under the MenuEventManager; the artifact inspector's component stays active.
    /// </summary>
    void BuildMenu ()
    {
        // Parent transform for the menus shown by name: stats, mission details, mission list and
        // the artifact inspector menu.
        var menus = Build<MenuEventManager> ("MenuEventManager").transform;
        Build (typeof (GameSettings), typeof (PlayerActionTracker), typeof (DialogMenu), typeof (GenericPromptManager), typeof (RippleEffect),
            typeof (CharacterDataUtility), typeof (CharacterDataManager), typeof (LootDataUtility), typeof (LootDataManager));
        // Player data is built after the character and loot managers and before the party,
        // artifact and mission managers, and the calls keep that order.
        BuildPlayerData ();
        Build (typeof (PartyDataManager), typeof (ArtifactDataManager), typeof (MissionManager));
        // Only medals are tracked, with a single label, so quantityLabels[0] is the medal count
        // that the artifact test expects to read "0" after an upgrade.
        Build<LootPanelManager> ("LootPanel", l => { l.lootTypes = new[] { Loot.Medal }; l.quantityLabels = Labels (l, "Medals", 1); });
        statsMenu = Build<HeroStatsManager> ("HeroStatsMenu", null, menus).gameObject;
        // Starts hidden; the examine test expects ShowStats to show it and Back to hide it again.
        statsMenu.SetActive (false);

        // One prefab serves both as the collection card template and as the card the drag copy is
        // based on.
        var cardPrefab = Prefab<HeroCard> ("HeroCard", Card);
        panel = Build<HeroPanelManager> ("HeroPanelManager", h => {
            h.heroCardTemplate = cardPrefab;
            h.teamCardList = Enumerable.Range (0, 3).Select (i => Build<HeroCard> ("Team" + i, c => {
                Card (c);
                // Slots sit 300 units apart on x (0, 300, 600), so a drag aimed 20 units right of
                // a slot lands on that slot and far from its neighbours.
                c.transform.position = new Vector3 (300 * i, 0, 0);
            }, h.teamRoot.transform)).ToList ();
            // Hidden until a hero's Assign opens it.
            h.assignmentView.SetActive (false);
            Build<AssignmentCard> ("AssignmentCard", a => a.originalCard = cardPrefab.GetComponent<HeroCard> (), h.assignmentView.transform);
        });

        details = Build<MissionDetailsManager> ("MissionDetailsMenu", d => {
            // Four skill icons and four labels; the deploy test expects icon 1 to be shown for the
            // first mission.
            d.skillIcons = Parts (d, "SkillIcon", 4);
            d.skillLabels = Labels (d, "SkillLabel", 4);
        }, menus);
        // Hidden until a mission entry that can be started is pressed.
        details.gameObject.SetActive (false);
        Build<MissionListManager> ("MissionMenu", m => m.entryTemplate = Prefab<MissionEntry> ("MissionEntry"), menus);

        Build<ArtifactPanelManager> ("ArtifactPanel", a => a.artifactBlockTemplate = Prefab<ArtifactBlock> ("ArtifactBlock"));
        Build<ArtifactInspector> ("ArtifactInspector", i => {
            i.medalsRequirementRenderer = Build<ArtifactRequirementRenderer> ("Medals", null, i.transform);
            i.hexcoinRequirementRenderer = Build<ArtifactRequirementRenderer> ("Coins", null, i.transform);
            i.loot0RequirementRenderer = Build<ArtifactRequirementRenderer> ("Loot0", null, i.transform);
            i.loot1RequirementRenderer = Build<ArtifactRequirementRenderer> ("Loot1", null, i.transform);
            i.upgradeBounce = Build<Tweener> ("UpgradeBounce", null, i.transform);
            i.upgradeFlash = Build<Tweener> ("UpgradeFlash", null, i.transform);
            i.levelUpDeltaRenderer = Build<LevelUpDeltaRenderer> ("LevelUpDelta", null, i.transform);
        });
        // The artifact tests watch this panel open on Inspect and close on SelectArtifact.
        inspectorMenu = Panel (menus, "ArtifactInspectorMenu");
    }

    void Start ()
    {
        // Reset comes before Load, so a second Start in a test rebuilds the scene from the saved
        // files and shows what persisted.
        Host.Reset ();
        Load (BuildMenu);
    }

    List<HeroCard> Collection ()
    {
        // Children are read in transform order, so the list follows the displayed sort and has to
        // be fetched again after each SetSortMode.
        return Enumerable.Range (0, panel.collectionRoot.childCount).Select (i => panel.collectionRoot.GetChild (i).GetComponent<HeroCard> ()).ToList ();
    }

    /// <summary>
    /// First throws if no card in the collection has that hero's name, which fails the test.
    /// </summary>
    HeroCard CardOf (string hero) { return Collection ().First (c => c.characterData.name == hero); }

    /// <summary>
    /// Adds the given number of cards and, if asked, unlocks the hero as well. Cards alone leave
    /// the hero locked, as Sparky with four cards shows "4/10" and an unlock button.
    /// </summary>
    static void Give (CharacterNameDB.rowIds hero, int cards, bool unlock)
    {
        CharacterDataManager.Instance.AddHeroCard (hero, cards);
        if (unlock) CharacterDataManager.Instance.UnlockHero (hero);
    }

    /// <summary>
    /// Parses the PartySaveData file under path, so assertions check what was written to disk
    /// rather than the in-memory party.
    /// </summary>
    PartyData SavedParty () { return JsonUtility.FromJson<PartyData> (File.ReadAllText (Path.Combine (path, "PartySaveData"))); }

    /// <summary>
    /// Title and message are joined with "|" so one string comparison checks both texts of the
    /// current prompt.
    /// </summary>
    static string Said () { return Prompt.titleLabel.text + "|" + Prompt.messageLabel.text; }

    void SaveParty (params string[] team)
    {
        var party = PartyDataManager.Instance.GetActivePartyData ();
        // Empty slots are named by index, e.g. "EMPTYSLOT2" for the third slot.
        party.party0 = team.ToList ();
        PartyDataManager.Instance.SaveNewParty (party);
        // Both views are refreshed so that team cards and status labels match the newly saved
        // party.
        panel.RefreshTeam (RefreshMode.ALL);
        panel.RefreshCollection (RefreshMode.ALL);
    }

    // H1
    [Fact]
    public void CardsShowTheHeroAndSortInEachMode ()
    {
        Start ();
        Give (CharacterNameDB.rowIds.Boaris, 25, true);
        Give (CharacterNameDB.rowIds.Sparky, 4, false);
        // Sorting by power. The default party leaves slot 0 empty and puts Buddy in slot 1.
        panel.SetSortMode ((int)SortMode.POWER);

        var team = panel.teamCardList;
        Assert.True (team[0].nullRoot.activeSelf);
        Assert.Equal ("EMPTYSLOT0", team[0].characterData.name);
        Assert.Equal ("Buddy", team[1].characterData.name);
        Assert.Equal ("LEVEL 1", team[1].levelLabel.text);

        var cards = Collection ();
        // Eleven heroes appear in the collection, owned or not.
        Assert.Equal (11, cards.Count);
        Assert.Equal (new[] { "Boaris", "Buddy" }, cards.Take (2).Select (c => c.characterData.name));
        var boaris = cards[0];
        Assert.Equal ("LEVEL 1", boaris.levelLabel.text);
        Assert.Equal ("5", boaris.quantityLabel.text);
        Assert.True (boaris.rarityCards[1].activeSelf);
        Assert.True (boaris.activeStars[0].activeSelf && !boaris.activeStars[1].activeSelf);
        Assert.True (boaris.statusLabels[(int)HeroStatus.FREE].activeSelf);
        Assert.True (CardOf ("Buddy").statusLabels[(int)HeroStatus.TEAM].activeSelf);
        var sparky = CardOf ("Sparky");
        Assert.Equal ("4/10", sparky.levelProgressLabel.text);
        Assert.Equal ("0", sparky.quantityLabel.text);
        // Four of ten cards gives a fill of 4 / 10 = 0.4, compared to three decimal places.
        Assert.Equal (0.4f, sparky.levelProgressFill.fillAmount, 3);
        Assert.True (sparky.unlockButton.activeSelf);

        // Quantity ignores ownership: Sparky's four cards rank above the owned heroes with none.
        panel.SetSortMode ((int)SortMode.QUANTITY);
        Assert.Equal (new[] { "Boaris", "Sparky" }, Collection ().Take (2).Select (c => c.characterData.name));

        // Expedition sorts swap the level view for the skill ratings.
        panel.SetSortMode ((int)SortMode.COMBAT);
        // boaris was taken before the re-sort; this checks that the same card object still shows
        // Boaris after the expedition view is switched on.
        Assert.Equal ("Boaris", boaris.characterData.name);
        Assert.True (boaris.expeditionStats.activeSelf);
        Assert.False (boaris.levelProgressBar.activeSelf);
        Assert.Equal ("F", boaris.expeditionStatsLabel[0].text);
    }

    [Fact]
    public void RaritySortsAscendingAndLevelPutsOwnedHeroesFirst ()
    {
        Start ();
        Give (CharacterNameDB.rowIds.Sbammuz, 80, true);
        panel.SetSortMode ((int)SortMode.RARITY);
        var names = Collection ().Select (c => c.characterData.name).ToList ();
        // Rarity sorts ascending, so the unlocked Sbammuz ends up last.
        Assert.Equal ("Sbammuz", names.Last ());
        Assert.True (names.IndexOf ("Boaris") > names.IndexOf ("Scorch") && names.IndexOf ("Ziggee") > names.IndexOf ("Bubbles"));

        panel.SetSortMode ((int)SortMode.LEVEL);
        // The top two names are sorted before comparing, so Buddy and Sbammuz may come in either
        // order under the level sort.
        Assert.Equal (new[] { "Buddy", "Sbammuz" }, Collection ().Take (2).Select (c => c.characterData.name).OrderBy (n => n));
    }

    // H2
    [Fact]
    public void TapsExamineShowStatsAssignUnlockAndRemove ()
    {
        Start ();
        Give (CharacterNameDB.rowIds.Chloe, 10, true);
        Give (CharacterNameDB.rowIds.Sparky, 4, false);
        // Party becomes Buddy, Chloe and an empty third slot.
        SaveParty ("Buddy", "Chloe", "EMPTYSLOT2");

        var buddy = CardOf ("Buddy");
        buddy.Interact ();
        Assert.True (buddy.optionsPanel.activeSelf);
        Assert.True (buddy.assignButton.GetComponent<Button> ().interactable);
        Assert.True (buddy.statButton.interactable);
        // Tapping a second card closes the first card's options panel.
        CardOf ("Chloe").Interact ();
        Assert.False (buddy.optionsPanel.activeSelf);

        buddy.ShowStats ();
        var stats = HeroStatsManager.Instance;
        Assert.True (statsMenu.activeSelf);
        Assert.Equal ("Buddy", stats.nameLabel.text);
        Assert.Equal ("LEVEL 1/20", stats.levelLabel.text);
        Assert.Equal ("22", stats.powerLabel.text);
        stats.Back ();
        Assert.False (statsMenu.activeSelf);
        // Leaving the stats screen reports that the party menu is being viewed again.
        Assert.Equal (PlayerAction.OnViewPartyMenu, actions.Last ());

        buddy.Assign ();
        Assert.True (panel.assignmentView.activeSelf);
        Assert.Contains (PlayerAction.OnViewHeroAssignPage, actions);
        panel.ShowMainView ();

        var sparky = CardOf ("Sparky");
        sparky.Interact ();
        // The expected newline is swapped for Environment.NewLine so that the comparison matches
        // the label text on any platform.
        Assert.Equal ("LOCKED|Collect more cards of Sparky\nto unlock this hero.".Replace ("\n", Environment.NewLine), Said ());
        // Four cards plus six reaches the ten shown as "4/10", so the unlock is expected to
        // succeed.
        Give (CharacterNameDB.rowIds.Sparky, 6, false);
        panel.RefreshCollection (RefreshMode.ALL);
        CardOf ("Sparky").TryUnlock ();
        Assert.StartsWith ("AWESOME!|", Said ());
        Assert.True (CharacterDataManager.Instance.IsUnlocked ("Sparky"));
        Assert.False (CardOf ("Sparky").unlockButton.activeSelf);

        panel.ToggleRemoveMode ();
        panel.teamCardList[0].Interact ();
        // Removing Buddy from slot 0 leaves that slot's placeholder name, while Chloe stays in
        // slot 1.
        Assert.Equal (new[] { "EMPTYSLOT0", "Chloe", "EMPTYSLOT2" }, SavedParty ().party0);
        Assert.True (panel.teamCardList[0].nullRoot.activeSelf);
    }

    [Fact]
    public void TheLastHeroCannotBeRemoved ()
    {
        Start ();
        panel.ToggleRemoveMode ();
        panel.teamCardList[1].Interact ();
        // With Buddy as the only hero in the default party, removal is refused with a prompt and
        // the saved party stays unchanged.
        Assert.Equal ("Uh oh!|Your team needs at least one hero.", Said ());
        Assert.Equal (new[] { "EMPTYSLOT0", "Buddy", "EMPTYSLOT2" }, SavedParty ().party0);
    }

    // H3
    [Fact]
    public void DraggingAHeroOntoASlotPutsItInThePartyAndSwaps ()
    {
        Start ();
        Give (CharacterNameDB.rowIds.Chloe, 10, true);
        panel.RefreshCollection (RefreshMode.ALL);

        void Drag (string hero, int slot)
        {
            // Assign opens the assignment view; the drag itself runs on the single AssignmentCard
            // instance.
            CardOf (hero).Assign ();
            var drag = AssignmentCard.Instance;
            drag.OnBeginDrag (new PointerEventData ());
            drag.OnDrag (new PointerEventData { position = panel.teamCardList[slot].transform.position + new Vector3 (20, 0, 0) });
            Assert.True (panel.teamCardList[slot].glow.activeSelf);
            drag.OnEndDrag (new PointerEventData ());
            // The assertions after each drag are only made once the host has stepped twice after
            // the drag ends.
            Host.Step ();
            Host.Step ();
        }

        // Chloe into the empty slot 2 gives [EMPTYSLOT0, Buddy, Chloe].
        Drag ("Chloe", 2);
        Assert.Equal (new[] { "EMPTYSLOT0", "Buddy", "Chloe" }, SavedParty ().party0);
        Assert.False (panel.assignmentView.activeSelf);
        Assert.Equal ("Chloe", panel.teamCardList[2].characterData.name);

        // Dropping Chloe on Buddy's slot swaps them, giving [EMPTYSLOT0, Chloe, Buddy].
        Drag ("Chloe", 1);
        Assert.Equal (new[] { "EMPTYSLOT0", "Chloe", "Buddy" }, SavedParty ().party0);

        // After a reload the team comes from the save file. Moving Buddy from slot 2 into the
        // empty slot 0 leaves EMPTYSLOT2 behind.
        Start ();
        Assert.Equal ("Chloe", panel.teamCardList[1].characterData.name);
        Assert.Equal ("Buddy", panel.teamCardList[2].characterData.name);
        Drag ("Buddy", 0);
        Assert.Equal (new[] { "Buddy", "Chloe", "EMPTYSLOT2" }, SavedParty ().party0);
    }

    // H4
    [Fact]
    public void MissionListIsSortedAndAFinishedMissionIsClaimed ()
    {
        var party = new PartyData ();
        // Mission 1 starts now with a 50 success rate; mission 3 started five hours ago with 0,
        // and Buddy is on mission 3.
        party.activeMissionsList.Add (new ActiveMissionData (TimeTools.ConvertDateTimeToString (DateTime.Now), 1, 50f));
        party.activeMissionsList.Add (new ActiveMissionData (TimeTools.ConvertDateTimeToString (DateTime.Now.AddHours (-5)), 3, 0f));
        party.heroesInMissionsList.Add (new ActiveMissionHeroData ("Buddy", 3));
        File.WriteAllText (Path.Combine (path, "PartySaveData"), JsonUtility.ToJson (party));
        Start ();

        var list = MissionListManager.Instance.contentRoot;
        var entries = Enumerable.Range (0, list.childCount).Select (i => list.GetChild (i).GetComponent<MissionEntry> ()).ToList ();
        // The finished mission sorts first, and the one just started sorts last with just under an
        // hour left.
        Assert.Equal (new[] { "Storm the Outpost", "Scout the Ridge", "Rescue the Medics", "Supply Run" }, entries.Select (e => e.titleLabel.text));
        Assert.Equal ("CLAIM NOW!", entries[0].statusLabel.text);
        Assert.Equal ("LV3", entries[0].levelLabel.text);
        Assert.StartsWith ("0:59:", entries[3].statusLabel.text);

        // Pressing a running mission does not open the details menu.
        entries[3].Press ();
        Assert.False (details.gameObject.activeSelf);

        // A success rate of 0 always fails: the heroes come back with no reward.
        entries[0].Press ();
        Assert.Equal ("Uh oh!|The mission failed. Your heroes are back and ready.", Said ());
        Assert.Equal (MissionState.INACTIVE, entries[0].missionState);
        var saved = SavedParty ();
        Assert.Empty (saved.heroesInMissionsList);
        // Claiming mission 3 removes it and frees Buddy, so only mission 1 stays active.
        Assert.Equal (new[] { 1 }, saved.activeMissionsList.Select (m => m.missionId));

        // A two-hour offset moves the clock past the roughly one hour left on mission 1, so the
        // next claim-rewards report marks it complete.
        UnbiasedTime.Offset = TimeSpan.FromHours (2);
        PlayerActionTracker.Instance.ReportAction (PlayerAction.OnClaimRewards);
        Assert.Equal (MissionState.COMPLETE, entries[3].missionState);
    }

    // H5
    [Fact]
    public void PickingThreeFreeHeroesAndDeployingSavesTheMission ()
    {
        Start ();
        foreach (var hero in new[] { CharacterNameDB.rowIds.Chloe, CharacterNameDB.rowIds.Sparky, CharacterNameDB.rowIds.Cluck })
            Give (hero, 10, true);
        var entry = MissionListManager.Instance.contentRoot.GetChild (0).GetComponent<MissionEntry> ();
        entry.Press ();
        // The details checks wait for one host step after the press.
        Host.Step ();

        Assert.True (details.gameObject.activeSelf);
        Assert.Equal ("Scout the Ridge LV1", details.missionTitleLabel.text);
        Assert.True (details.skillIcons[1].activeSelf);
        // While a mission is being staffed, the hero collection panel is moved under the details
        // menu's hero root and sorted by intel.
        Assert.Same (details.heroRoot, panel.collectionPanel.parent);
        Assert.Equal (SortMode.INTEL, panel.sortMode);
        Assert.Equal (InteractMode.ASSIGN_MISSION, panel.interactMode);
        // With no heroes picked, the label shows the mission's starting rate of 40.
        Assert.Equal ("40", details.successRateLabel.text);

        CardOf ("Buddy").Interact ();
        // Buddy, who sits in the party, is not added to the mission selection.
        Assert.Empty (details.selectedHeroes);
        foreach (var hero in new[] { "Chloe", "Sparky", "Cluck" }) CardOf (hero).Interact ();
        Assert.True (details.deployButton.interactable);
        // Three picked heroes raise the rate above the base 40 and enable deploying.
        Assert.True (int.Parse (details.successRateLabel.text) > 40);
        Assert.Contains (PlayerAction.OnFullMissionTeamSelect, actions);

        details.Deploy ();
        var saved = SavedParty ();
        // The first entry is mission 0, so only heroes saved under mission 0 are compared, in the
        // order they were picked.
        Assert.Equal (new[] { "Chloe", "Sparky", "Cluck" }, saved.heroesInMissionsList.Where (h => h.missionId == 0).Select (h => h.name));
        Assert.Equal (0, saved.activeMissionsList.Single ().missionId);
        Assert.Equal ("Mission Control|Chloe, Sparky and Cluck have been deployed on the mission.", Said ());
        Assert.True (CardOf ("Chloe").statusLabels[(int)HeroStatus.MISSION].activeSelf);
        Assert.Equal (MissionState.ACTIVE, entry.missionState);

        // Resetting moves the panel away from the details menu and restores examine mode and the
        // level sort.
        details.ResetHeroMenu ();
        Assert.NotSame (details.heroRoot, panel.collectionPanel.parent);
        Assert.Equal (InteractMode.EXAMINE, panel.interactMode);
        Assert.Equal (SortMode.LEVEL, panel.sortMode);
    }

    [Fact]
    public void SuccessRateIsCappedAt99 ()
    {
        Start ();
        // Starting at 98, adding Chloe would pass 99, so the label stops at 99.
        MissionManager.Instance.missionDataList.list[0].baseSuccessRate = 98f;
        Give (CharacterNameDB.rowIds.Chloe, 10, true);
        MissionListManager.Instance.contentRoot.GetChild (0).GetComponent<MissionEntry> ().Press ();
        Host.Step ();
        CardOf ("Chloe").Interact ();
        Assert.Equal ("99", details.successRateLabel.text);
    }

    // H6
    [Fact]
    public void MissionLogRowShowsItsCellTextAndValue ()
    {
        // Built on its own without Start, since the row needs no other scene objects.
        var row = Build<MissionLogRenderer> ("LogRow", r => r.cells = Parts (r, "Cell", 4));
        row.Initialize (MissionLogState.NEGATIVE, null, "Ambushed on the road", -3f);
        // The negative state shows only cell 1.
        Assert.Equal (new[] { false, true, false, false }, row.cells.Select (c => c.activeSelf));
        Assert.Equal ("Ambushed on the road", row.logLabel.text);
        Assert.Equal ("-3", row.logValueLabel.text);
        // Positive values get a "+" sign, and an empty text keeps the previous log label.
        row.Initialize (MissionLogState.POSITIVE, null, string.Empty, 5f);
        Assert.Equal ("+5", row.logValueLabel.text);
        Assert.Equal ("Ambushed on the road", row.logLabel.text);
    }

    // H7
    [Fact]
    public void ArtifactIsInspectedUpgradedAndEquipped ()
    {
        Start ();
        // The host runs half a second before the artifact blocks are read.
        Host.Run (0.5f);
        Data.SavePlayerGold (1000);
        LootDataManager.Instance.SaveNewLootData (Loot.Medal, 1);
        LootDataManager.Instance.SaveNewLootData (Loot.PlasmaOrb, 5);
        var blocks = ArtifactPanelManager.Instance.artifactBlockList;
        Assert.Equal (4, blocks.Count);
        // Four blocks exist, and the last in the list is the first child of the root, so the list
        // and the display order are reversed.
        Assert.Same (blocks[3].transform, ArtifactPanelManager.Instance.artifactRoot.GetChild (0));

        var lens = blocks[0];
        lens.Inspect ();
        var inspector = ArtifactInspector.Instance;
        Assert.True (inspectorMenu.activeSelf);
        Assert.Equal ("Plasma Lens", lens.nameLabel.text);
        Assert.Equal ("0", Label (inspector, "powerValueLabel"));
        // Each label reads have/need: 1 medal of 1, 1000 gold of 500, 5 plasma orbs of 5; there is
        // no second loot requirement, so its renderer is hidden.
        Assert.Equal ("1/ 1", inspector.medalsRequirementRenderer.quantityLabel.text);
        Assert.Equal ("1000/ 500", inspector.hexcoinRequirementRenderer.quantityLabel.text);
        Assert.Equal ("5/ 5", inspector.loot0RequirementRenderer.quantityLabel.text);
        Assert.False (inspector.loot1RequirementRenderer.gameObject.activeSelf);
        Assert.True (inspector.upgradeButton.interactable);
        Assert.Equal ("+5", inspector.levelUpDeltaRenderer.deltaLabel.text);

        inspector.UpgradeArtifact ();
        // The upgrade takes effect only after the prompt is confirmed and the host steps once.
        Prompt.PressConfirm ();
        Host.Step ();
        Assert.Equal (1, ArtifactDataManager.Instance.GetArtifactLevel (1));
        // Costs are taken: gold 1000 - 500 = 500, medals 1 - 1 = 0, orbs 5 - 5 = 0, and power goes
        // from 0 to 5.
        Assert.Equal (500, Data.GetPlayerGold ());
        Assert.Equal ("0", LootPanelManager.Instance.quantityLabels[0].text);
        Assert.Equal (0, LootDataManager.Instance.GetLootQuantity (Loot.PlasmaOrb));
        Assert.Equal ("LEVEL 1", lens.levelLabel.text);
        Assert.Equal ("5", Label (inspector, "powerValueLabel"));
        // With medals now at zero the next upgrade is unavailable.
        Assert.False (inspector.upgradeButton.interactable);

        inspector.SelectArtifact ();
        Assert.True (lens.equipState.activeSelf);
        Assert.False (inspectorMenu.activeSelf);

        // After a reload, level 1, the selection and power 5 are still in place for artifact 1,
        // the lens.
        Start ();
        Assert.Equal (1, ArtifactDataManager.Instance.GetArtifactLevel (1));
        Assert.Equal (1, ArtifactDataManager.Instance.GetSelectedArtifact ());
        Assert.Equal (5f, ArtifactDataManager.Instance.GetPowerValue (1));
    }

    [Fact]
    public void UpgradeIsRefusedWhenMedalsAreShort ()
    {
        Start ();
        Host.Run (0.5f);
        Data.SavePlayerGold (1000);
        LootDataManager.Instance.SaveNewLootData (Loot.PlasmaOrb, 5);
        var inspector = ArtifactInspector.Instance;
        ArtifactPanelManager.Instance.artifactBlockList[0].Inspect ();
        Assert.False (inspector.upgradeButton.interactable);
        // A short requirement shows the owned amount in red, here 0 of the 1 needed.
        Assert.Equal ("<color=red>0</color> /1", inspector.medalsRequirementRenderer.quantityLabel.text);

        inspector.UpgradeArtifact ();
        Prompt.PressConfirm ();
        Host.Step ();
        // Confirming the prompt anyway changes neither the level nor the 1000 gold.
        Assert.Equal (0, ArtifactDataManager.Instance.GetArtifactLevel (1));
        Assert.Equal (1000, Data.GetPlayerGold ());
    }
}
