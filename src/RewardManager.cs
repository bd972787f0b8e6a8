/*
 * Runs the reward screen as a singleton. It can roll hero rewards for a chest, apply coin bonuses,
 * store rewards into player data and reveal them as cards popping out of a chest or parcel.
 * Callers run InitializeAndSaveRewards first, which prepares the pooled cards, picks the chest
 * animator and bouncer, and starts saving. They then call ShowRewardMenu, after which OpenChest
 * plays the reveal; the quick-loot path presses chestButton instead. rewardCount,
 * curChestAnimator, curChestBouncer and rewardSpeed carry state between these steps. CloseMenu
 * decides where the player goes next: level-up, fixed tutorial levels, a special scene or the
 * menu.
 */
using Google2u;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class RewardManager : CanvasRoot
{
    //static instance
    private static RewardManager _instance;

    public static RewardManager Instance { get { return _instance; } }

    //public reference
    public Transform cardRoot;
    public GameObject rewardCardPrefab;
    /// <summary>
    /// Card i moves to slot i; slots at or beyond rewardCount are hidden.
    /// </summary>
    public Transform[] cardSlots;
    /// <summary>
    /// Indexed by the Rarity enum's integer value, so the order must follow that enum;
    /// chestBouncers shares the same index.
    /// </summary>
    public GameObject[] chests;
    public Tweener[] chestBouncers;

    //1.6 New Items
    public GameObject parcel;
    public Tweener parcelBouncer;

    public GameObject openButtonRoot;
    public MenuButton menuButton;

    public GameObject navigationBar;

    //private reference
    private List<RewardCard> rewardCards = new List<RewardCard>(); //List containing all reward card
    private int rewardCount = 0; //Count of rewards so we can know when to end card animations

    //1.6 Chest Update
    [SerializeField]
    private Button chestButton;
    /// <summary>
    /// Set by InitializeAndSaveRewards to the shown chest or the parcel and played by
    /// OpenChestRoutine, so OpenChest must come after that call.
    /// </summary>
    private Animator curChestAnimator;
    private Tweener curChestBouncer;

    //1.6 Reward Skip/Speed
    public enum RewardSpeed
    {
        Normal,
        SpeedUp
    }
    /// <summary>
    /// Read before every wait in OpenChestRoutine, so switching to SpeedUp mid-reveal shortens only
    /// the waits still ahead.
    /// </summary>
    [HideInInspector]
    public RewardSpeed rewardSpeed = RewardSpeed.Normal;

    //WaitForSeconds
    private WaitForSeconds openChestWait = new WaitForSeconds(0.4f);
    private WaitForSeconds heroBarFillWait = new WaitForSeconds(0.8f);

    private WaitForSeconds moveCardWait = new WaitForSeconds(0.1f);
    private WaitForSeconds nextRewardWait = new WaitForSeconds(0.3f);

    //Quick Skip
    private WaitForSeconds openChestWaitQuick = new WaitForSeconds(0.2f);
    private WaitForSeconds heroBarFillWaitQuick = new WaitForSeconds(0.1f);

    private WaitForSeconds moveCardWaitQuick = new WaitForSeconds(0.05f);
    private WaitForSeconds nextRewardWaitQuick = new WaitForSeconds(0.1f);

    private bool returnToMenuOnClose = true; //true when user return to menu after chest, false for rewards when defeating boss during event, we will always return to previous scene afterward

    /// <summary>
    /// The delay before the first save and the spacing between saves, one reward per step.
    /// </summary>
    private WaitForSeconds dataSaveDelay = new WaitForSeconds(0.07f);
    private WaitForSeconds dataSaveInterval = new WaitForSeconds(0.07f);

    private void Awake()
    {
        // The first instance becomes the singleton; any later one destroys its own GameObject,
        // leaving Instance on the first.
        if (_instance == null)
        {
            _instance = this;
        }

        if (_instance != this)
        {
            Destroy(this.gameObject);
        }

        InitializeCards();
    }

    void InitializeCards()
    {
        if (rewardCards.Count == 0) //Assuming dont have 8 cards yet
        {
            // Eight pooled cards are reused for every display. rewardCount must not exceed this
            // pool, because InitializeAndSaveRewards indexes rewardCards by reward.
            for (int i = 0; i < 8; i++)
            {
                GameObject newRewardCard = Instantiate(rewardCardPrefab, cardRoot);
                rewardCards.Add(newRewardCard.GetComponent<RewardCard>());
                newRewardCard.SetActive(false);
            }
        }
    }

    void ResetCards()
    {
        for (int i = 0; i < rewardCards.Count; i++)
        {
            // Every card goes back to cardRoot at scale one and hidden, undoing where the last
            // reveal left it.
            rewardCards[i].transform.position = cardRoot.position;
            rewardCards[i].transform.localScale = Vector3.one;
            rewardCards[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An editor context-menu entry that runs the whole flow with a fixed eight-reward list, which
    /// also saves those rewards into player data.
    /// </summary>
    [ContextMenu("Test Rewards")]
    public void TestReward()
    {
        List<Reward> randomRewards = new List<Reward>()
        {
            new Reward(RewardType.COIN, 100),
            new Reward(RewardType.CRYSTAL, 10),
            new Reward(Loot.StickyStuff, 10, false),
            new Reward(Google2u.CharacterNameDB.rowIds.Chloe, 2, !CharacterDataManager.Instance.HasCharacter("Chloe")),
            new Reward(Google2u.CharacterNameDB.rowIds.Sparky, 2, !CharacterDataManager.Instance.HasCharacter("Sparky")),
            new Reward(Google2u.CharacterNameDB.rowIds.Boaris, 2, !CharacterDataManager.Instance.HasCharacter("Boaris")),
            new Reward(Google2u.CharacterNameDB.rowIds.Bubbles, 2, !CharacterDataManager.Instance.HasCharacter("Bubbles")),
            new Reward(Google2u.CharacterNameDB.rowIds.Cluck, 2, !CharacterDataManager.Instance.HasCharacter("Cluck")),
        };

        InitializeAndSaveRewards(randomRewards, Rarity.EPIC);
        ShowRewardMenu();
    }

    /// <summary>
    /// Returns hero rewards only. For each card tier i (pools 0 common to 3 legendary),
    /// rewardQuantity[i] cards are split evenly among quantitypool[i] distinct heroes.
    /// </summary>
    public List<Reward> GenerateChestReward(Rarity rarity)
    {
        List<Reward> rewards = new List<Reward>(); //We will save this
        List<int> rewardQuantity = new List<int>();
        List<int> quantitypool=new List<int>();
        List<Google2u.CharacterNameDB.rowIds> alreadyPicked = new List<Google2u.CharacterNameDB.rowIds>();
        List<Google2u.CharacterNameDB.rowIds> cardPool = new List<Google2u.CharacterNameDB.rowIds>();

        switch (rarity)
        {
            case Rarity.COMMON:
                rewardQuantity = GameSettings.commonChestRewards;
                // The number of distinct heroes to pick from each tier, in the same
                // common-to-legendary order as rewardQuantity.
                quantitypool=new List<int>(){4,0,0,0};
                break;
            case Rarity.RARE:
                rewardQuantity = GameSettings.rareChestRewards;
                 quantitypool=new List<int>(){4,2,0,0};
                break;
            case Rarity.EPIC:
                rewardQuantity = GameSettings.epicChestRewards;
                 quantitypool=new List<int>(){5,2,1,0};
                break;
            case Rarity.LEGENDARY:
                rewardQuantity = GameSettings.legendaryChestRewards;
               quantitypool=new List<int>(){3,2,2,1};
                break;
        }
        // A rarity without a case leaves rewardQuantity empty, and the loop adds nothing.
        for (int i = 0; i < rewardQuantity.Count; i++)
        {
            //0 Means we dont have in this pool 
            if (rewardQuantity[i] == 0)
                continue;
            //pooling the quantity for one specific rarity e,g Legendary use to pick specific hero. So this eg "6" can spilt into hero quantity "2,2,2"
            int currentSplitQuantity=0;

            // Integer division. With 6 at a tier split 1, one hero gets 6; with 31 split 3, three
            // heroes get 10 each and 1 is dropped. A nonzero amount on a tier whose split is 0
            // throws DivideByZeroException, so GameSettings must keep such tiers at 0.
            currentSplitQuantity=rewardQuantity[i] / quantitypool[i];

            //since we using for loop, The statement is we create reward with respective quantity
            for (int j = 0; j < quantitypool[i]; j++)

            {
                CharacterNameDB.rowIds randomReward=CharacterNameDB.rowIds.Null; //<--Default we set as Null

                //We filtered out hero pool with different rarity. More maintainable. pass
                switch (i)
                {
                    case 0:
                        cardPool = GameSettings.commonCards;
                        break;
                    case 1:
                        cardPool = GameSettings.rareCards;
                        break;
                    case 2:
                        cardPool = GameSettings.epicCards;
                        break;
                    case 3:
                        cardPool = GameSettings.legendaryCards;
                        break;
                }


                //Here we just using do while since alreadyPicked is always empty in first loop
                //if we found reward is null while true until random is not null and also revalid from previous loop
                do
                {
                    // Redraws until the hero was not picked earlier in this chest (across all
                    // tiers) and is released. The pool must hold enough such heroes, or this loop
                    // never ends.
                    randomReward = cardPool[Random.Range(0, cardPool.Count)];
                }
                while (alreadyPicked.Contains(randomReward)||!CharacterDataUtility.Instance.isReleased(randomReward.ToString()));
                // Because alreadyPicked spans every tier, a hero listed in two pools still appears
                // at most once.
                alreadyPicked.Add(randomReward);
                rewards.Add(new Reward(randomReward, currentSplitQuantity,
                    !CharacterDataManager.Instance.HasCharacter(randomReward.ToString())));
            }
        }

        //Special Reward for first RARE CHEST
        if (PlayerDataManager.Instance.GetChestsPurchased() == 0&& rarity == Rarity.RARE)
        {
            rewards = new List<Reward>()
            {
                new Reward(Google2u.CharacterNameDB.rowIds.Buddy, 10, false),
                new Reward(Google2u.CharacterNameDB.rowIds.Chloe, 10, false),
                new Reward(Google2u.CharacterNameDB.rowIds.Sparky, 10, false),
                new Reward(Google2u.CharacterNameDB.rowIds.Cluck, 10, false),
                new Reward(Google2u.CharacterNameDB.rowIds.Hurg, 10, false),
                new Reward(Google2u.CharacterNameDB.rowIds.Scorch, 10, false),
            };
        }

        return rewards;
    }

    /// <summary>
    /// isParcel is compared with == true, so null behaves like false.
    /// </summary>
    public void InitializeAndSaveRewards(List<Reward> _rewards, Rarity _chestRarity = Rarity.COMMON, bool? isParcel = false)
    {
        rewardSpeed = RewardSpeed.Normal;//Reset skip

        // Not a copy: this is the caller's list, so the coin bonuses and isNew flags below also
        // change the list passed in.
        List<Reward> rewardsToLoad = _rewards;

        //Handle looter ability
        if (SceneManager.GetActiveScene().name == "Game")
        {
            float lootMultiplier = 1;
            // The filled value is a percentage. 25 becomes a 1.25 multiplier, so 100 coins become
            // 125 and 99 coins become 123 (123.75 floored).
            if (AbilityManager.Instance.GetAbilityEffect(AbilityDB.rowIds.LOOTER, out lootMultiplier))
            {
                lootMultiplier = (lootMultiplier / 100) + 1;
                for (int i = 0; i < rewardsToLoad.Count; i++)
                {
                    if (rewardsToLoad[i].rewardType == RewardType.COIN)
                    {
                        // The element is copied out, changed and written back, so the change
                        // reaches the list even if Reward is a value type.
                        Reward newReward = rewardsToLoad[i];
                        newReward.quantity = Mathf.FloorToInt(rewardsToLoad[i].quantity * lootMultiplier);
                        rewardsToLoad[i] = newReward;
                    }
                }
            }
        }

        //Handle pod ref - 1.7
        if (ArtifactDataManager.Instance.GetArtifactLevel(4) > 0)
        {
            Debug.Log("PodPowered");
            float podPower = 1 + (ArtifactDataManager.Instance.GetPowerValue(4) / 100);
            for (int i = 0; i < rewardsToLoad.Count; i++)
            {
                if (rewardsToLoad[i].rewardType == RewardType.COIN)
                {
                    Reward newReward = rewardsToLoad[i];
                    newReward.quantity = Mathf.FloorToInt(rewardsToLoad[i].quantity * podPower);
                    rewardsToLoad[i] = newReward;
                }
            }
        }

        // Fixes how many cards are initialized, given slots and revealed by OpenChestRoutine.
        rewardCount = rewardsToLoad.Count;

        //Hide Navigation Bar
        navigationBar.SetActive(false);

        //Reset Cards
        ResetCards();

        //Updates Cards base on what we need
        for (int i = 0; i < rewardCount; i++)
            rewardCards[i].InitializeRewardCard(rewardsToLoad[i]);

        //Handle Cards Appearance
        for (int i = 0; i < cardSlots.Length; i++)
        {
            if (i < rewardCount)
            {
                cardSlots[i].gameObject.SetActive(true);

                if (rewardsToLoad[i].rewardType == RewardType.HERO)
                {
                    // Ownership is checked now, before SaveRewardDatas adds the hero after its
                    // delay, so a hero won here still counts as new.
                    if (!CharacterDataManager.Instance.HasCharacter(rewardsToLoad[i].heroName.ToString())) //First time getting this card
                    {
                        Reward newReward = rewardsToLoad[i];
                        newReward.isNew = true;
                        rewardsToLoad[i] = newReward;
                    }
                }
            }
            else
            {
                cardSlots[i].gameObject.SetActive(false);
            }
        }

        if (isParcel == true)
        {
            // The parcel replaces every chest and supplies the animator and bouncer for the
            // reveal.
            for (int i = 0; i < chests.Length; i++)
            {
                chests[i].SetActive(false);
            }
            curChestBouncer = parcelBouncer;
            curChestAnimator = parcel.GetComponent<Animator>();

            // Play is only called when an animator controller is assigned.
            if (curChestAnimator.runtimeAnimatorController != null)
            {
                curChestAnimator.Play("Idle");
            }

            parcel.SetActive(true);
        }
        else
        {
            parcel.SetActive(false);
            //Handle Chest Appearance
            for (int i = 0; i < chests.Length; i++)
            {
                // Only the chest whose index equals the rarity's enum value is shown, and it
                // becomes the reveal's animator and bouncer.
                if (i == (int)_chestRarity)
                {
                    chests[i].SetActive(true);
                    curChestBouncer = chestBouncers[i];
                    curChestAnimator = chests[i].GetComponent<Animator>();

                    if (curChestAnimator.runtimeAnimatorController != null)
                    {
                        curChestAnimator.Play("Idle");
                    }
                }
                else
                {
                    chests[i].SetActive(false);
                }
            }
        }

        //Show Open Chest hUD
        openButtonRoot.SetActive(true);

        // Saving starts here, whether or not the reveal is ever played.
        StartCoroutine(SaveRewardDatas(rewardsToLoad));
    }

    IEnumerator SaveRewardDatas(List<Reward> _rewards)
    {
        // Example: eight rewards take nine 0.07 s waits, about 0.63 s, spreading the writes over
        // several frames.
        yield return dataSaveDelay;
        for (int i = 0; i < _rewards.Count; i++)
        {
            switch (_rewards[i].rewardType)
            {
                case RewardType.COIN:
                    PlayerDataManager.Instance.SavePlayerGold(_rewards[i].quantity);
                    break;
                case RewardType.CRYSTAL:
                    PlayerDataManager.Instance.SavePlayerCrystal(_rewards[i].quantity);
                    break;
                case RewardType.EXP:
                    PlayerDataManager.Instance.SavePlayerExp(_rewards[i].quantity);
                    break;
                case RewardType.HERO:
                    CharacterDataManager.Instance.AddHeroCard(_rewards[i].heroName, _rewards[i].quantity);
                    break;
                case RewardType.LOOT:
                    LootDataManager.Instance.SaveNewLootData(_rewards[i].loot, _rewards[i].quantity);
                    break;
                case RewardType.TECH:
                    TechDataManager.Instance.LevelUpAndSaveData(_rewards[i].techType, _rewards[i].techTierIndex);
                    break;
                case RewardType.STAMINA:
                    PlayerDataManager.Instance.SaveStamina(_rewards[i].quantity, Operation.Addition);
                    break;
                case RewardType.MAX_STAMINA:
                    // Raises the maximum by exactly 1 whatever the quantity, then refills current
                    // stamina to the new maximum if it is below.
                    PlayerDataManager.Instance.SaveMaxStamina(1, Operation.Addition);

                    if (PlayerDataManager.Instance.GetPlayerStamina() < PlayerDataManager.Instance.GetPlayerMaxStamina())
                    {
                        PlayerDataManager.Instance.SaveStamina(PlayerDataManager.Instance.GetPlayerMaxStamina(), Operation.Overwrite);
                    }

                    break;
                case RewardType.MISSION:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnUnlockMission);
                    break;
            }

            yield return dataSaveInterval;
        }
    }

    public void ShowRewardMenu(bool? _returnToMenuOnClose = true, bool? quickLoot = false)
    {
        // .Value is read directly, so both nullable parameters need a value.
        returnToMenuOnClose = _returnToMenuOnClose.Value;

        HideCanvasGroup();
        menuButton.ShowMenu("RewardManager");

        FadeInCanvasGroup(30);

        if (quickLoot.Value)
        {
            rewardSpeed = RewardSpeed.SpeedUp;
            // Invoke finds the method by its name string, so InvokeChestInput must keep that name.
            Invoke("InvokeChestInput", 0.04f);
        }
    }

    void InvokeChestInput()
    {
        // Fires every listener wired to chestButton, as a tap would.
        chestButton.onClick.Invoke();
    }

    public void OpenChest()
    {
        StartCoroutine(OpenChestRoutine());
    }

    IEnumerator OpenChestRoutine()
    {
        //Play Animation for Chest
        curChestAnimator.Play("Open");
        if (rewardSpeed == RewardSpeed.Normal)
        {
            yield return openChestWait;
        }
        else
        {
            yield return openChestWaitQuick;
        }

        // For each card: bounce the chest, show the card, play a pop (a different sound for the
        // last card), wait longer for heroes than for other rewards, then slide the card to its
        // slot.
        for (int i = 0; i < rewardCount; i++)
        {
            curChestBouncer.DoTween();
            rewardCards[i].ShowCard();
            if (i + 1 == rewardCount)
            {
                AudioManager.Instance.Play("event:/UI/RewardPopFinal");
            }
            else
            {
                AudioManager.Instance.Play("event:/UI/RewardPop");
            }

            if (rewardCards[i].rewardType == RewardType.HERO)
            {
                if (rewardSpeed == RewardSpeed.Normal)
                {
                    yield return heroBarFillWait;
                }
                else
                {
                    yield return heroBarFillWaitQuick;
                }
            }
            else
            {
                if (rewardSpeed == RewardSpeed.Normal)
                {
                    yield return moveCardWait;
                }
                else
                {
                    yield return moveCardWaitQuick;
                }
            }

            // A single reward is never moved and stays at cardRoot.
            if (rewardCount > 1)
            {
                rewardCards[i].MoveCard(cardSlots[i]);
                AudioManager.Instance.Play("event:/UI/Slide");
                if (rewardSpeed == RewardSpeed.Normal)
                {
                    yield return nextRewardWait;
                }
                else
                {
                    yield return nextRewardWaitQuick;
                }
            }
        }

        //Show Navigation Bar
        navigationBar.SetActive(true);

        // RefreshUI only acts in the Menu scene, where the hero panels show the new cards.
        RefreshUI();
        // This also ends SaveRewardDatas if it is still running, so saving has to finish before
        // the reveal does.
        StopAllCoroutines();
    }

    void RefreshUI()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            HeroPanelManager.Instance.RefreshTeam(RefreshMode.ALL);
            HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);
        }
    }

    public void SpeedUpReward()
    {
        // Affects only waits not yet started; InitializeAndSaveRewards sets it back to Normal.
        rewardSpeed = RewardSpeed.SpeedUp;
    }

    public void CloseMenu()
    {
        MenuEventManager.Instance.HideMenu("RewardManager");

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnClaimRewards);

        // Level-up takes priority: if the player can level up, its screen is shown and no scene
        // change or flag reset happens here.
        if (LevelUpManager.Instance.canPlayerLevelUp) //Policy Hold
            LevelUpManager.Instance.ShowPlayerLevelUp();
        else
        {
            // Outside the Game scene the menu just closes.
            if (SceneManager.GetActiveScene().name == "Game")
            {
                if (returnToMenuOnClose) //Normal
                {
                    // Tutorial funnel: after C0L0 at progress 1 it sets a fixed two-hero party,
                    // main trigger 1 and loads C0L1. After C0L1 at progress 2 it adds Sparky, sets
                    // trigger 3 and loads C0L2.
                    if (SpawnManager.Instance.levelData.name == "C0L0" && PlayerDataManager.Instance.GetPlayerProgress() == 1)//Hardcode to funnel first time users!
                    {
                        CharacterDataManager.Instance.UnlockCommonRareEntitiesInPossession(); //Unlock all didnt own
                        PartyData newParty = PartyDataManager.Instance.GetActivePartyData();
                        newParty.party0[0] = "Chloe";
                        newParty.party0[1] = "Buddy";
                        newParty.party0[2] = "EMPTYSLOT2";
                        PartyDataManager.Instance.SaveNewParty(newParty);
                        PlayerDataManager.Instance.SaveMainTrigger(1); //End the main trigger
                        LoadLevel("LevelData/Chapter 0/C0L1");
                    }
                    else if (SpawnManager.Instance.levelData.name == "C0L1" && PlayerDataManager.Instance.GetPlayerProgress() == 2)//Hardcode to funnel first time users!
                    {
                        CharacterDataManager.Instance.UnlockCommonRareEntitiesInPossession(); //Unlock all didnt own
                        PartyData newParty = PartyDataManager.Instance.GetActivePartyData();
                        newParty.party0[0] = "Chloe";
                        newParty.party0[1] = "Buddy";
                        newParty.party0[2] = "Sparky";
                        PartyDataManager.Instance.SaveNewParty(newParty);
                        PlayerDataManager.Instance.SaveMainTrigger(3); //End the main trigger, move to next level
                        LoadLevel("LevelData/Chapter 0/C0L2");
                    }
                    else
                    {
                        if (EndGameManager.Instance.loadSpecialSceneOnEnd) //Happens when user beat level 16 (the first time)
                            TransitionManager.Instance.TransitionOut(SpawnManager.Instance.levelData.specialSceneName);
                        else
                            TransitionManager.Instance.TransitionOut("Menu");
                    }
                }
                else //True when losing/beating a boss during event
                {
                    // Stays in the current scene and restores the default, so the next reward
                    // screen returns to the menu again.
                    returnToMenuOnClose = true;
                }
            }
        }
    }

    public void LoadLevel(string levelPath)
    {
        Debug.Log("Loading Level from : " + levelPath);

        // The path is relative to a Resources folder. Resources.Load returns null when nothing
        // matches, and the next line then reads its name.
        LevelData levelData = Resources.Load<LevelData>(levelPath);
        Debug.Log("Using Level Data : " + levelData.name);

        GameManager.Instance.SetLevelData(levelData);
        // The level data is handed to GameManager before the transition to the Game scene starts.
        TransitionManager.Instance.TransitionOut("Game");
    }
}
