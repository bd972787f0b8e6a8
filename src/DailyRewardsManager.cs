/*
 * Runs a sixteen-slot daily reward track. Startup spawns sixteen card views, then generates and
 * saves a reward list if none is stored or if slot 15 does not hold an epic card, renders the
 * cards, and reports when a claim is open. While the object is enabled, a coroutine ticks once a
 * second: it compares the unbiased clock with the last saved reward event and sets the claimable
 * flag, the button and the countdown from that gap. ClaimRewards grants the slot at the stored
 * claimed counter, advances the counter, and either stamps the event time or regenerates the track
 * after the sixteenth claim.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Google2u;
using UnityEngine.UI;

public class DailyRewardsManager : MonoBehaviour
{
    [SerializeField]
    [Header("Setup")]
    private DailyRewardCard dailyRewardCardTemplate;
    [SerializeField]
    private Transform contentRoot;
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private GameObject claimButtonFlash;

    [Header("Data")]
    private bool _isClaimable;
    public bool isClaimable { get { return _isClaimable; } }
    private TimeSpan timeSpan;
    private List<DailyRewardCard> dailyRewardCardsList = new List<DailyRewardCard>();
    [SerializeField]
    private DateTime lastEvent = new DateTime();
    private WaitForSeconds delay = new WaitForSeconds(1f);
    private Coroutine timerRoutine;

    // Use this for initialization
    void Awake()
    {
        // Invoke finds Initialize by its name, so renaming that method would stop it from running.
        Invoke("Initialize", 0.2f);
    }

    private void Initialize()
    {
        //spawn card templates
        for (int i = 0; i < 16; i++)
        {
            GameObject instance = Instantiate(dailyRewardCardTemplate.gameObject, contentRoot);
            instance.name = "DailyRewardCard " + i;
            instance.SetActive(true);
            // List order gives the index each card later receives in RenderCard, matching its
            // position in the saved reward list.
            dailyRewardCardsList.Add(instance.GetComponent<DailyRewardCard>());
        }
        //if rewards were not yet set
        if (PlayerDataManager.Instance.GetDailyRewardsData().Count < 1 || !GameSettings.epicCards.Contains(PlayerDataManager.Instance.GetDailyRewardsData()[15].heroName))
        {
            //generate new rewards and save them
            GenerateNewRewards(true);
        }

        // By this point a reward list is stored: it was regenerated if the list was empty or if
        // slot 15 held a hero outside GameSettings.epicCards.
        RenderRewardsMenu();
        
        InitializeNotice();
   
    }

    private void InitializeNotice()
    {
        //Inidicate that you can claim DailyReward 
        if (CheckIsRewardClaimable())
        {
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnDailyRewardBecameClaimable);
        }
    }

    public static bool CheckIsRewardClaimable()
    {
        // A claim needs both enough player progress and strictly more than 24 hours since the last
        // event. An event at 10:00 and a check at 10:00 the next day gives exactly 24.0 hours, so
        // the result is false.
        if (PlayerDataManager.Instance.GetPlayerProgress() >= GameSettings.dailyRewardsCheckAtProgress)
        {
            if ((UnbiasedTime.Instance.Now() - PlayerDataManager.Instance.GetLastDailyRewardsEvent()).TotalHours > 24d)
            {
                return true;
            }          
        }
        return false;

    }

    private void OnEnable()
    {
        // The coroutine restarts on every enable and is stopped on disable, so only one timer runs
        // at a time.
        timerRoutine = StartCoroutine(TimerRoutine());

    }

    private void OnDisable()
    {
        if (timerRoutine != null)
        {
            StopCoroutine(timerRoutine);
            timerRoutine = null;
        }
    }

    private IEnumerator TimerRoutine()
    {
        // Because of this one-second wait, the first read of the saved event comes after the
        // 0.2-second Initialize, which may have just saved one.
        yield return delay;  

        // The saved event is read only once per enable. After that, ClaimRewards and
        // GenerateNewRewards keep lastEvent current by assigning it directly.
        lastEvent = PlayerDataManager.Instance.GetLastDailyRewardsEvent();
        while (true)
        {
            timeSpan = UnbiasedTime.Instance.Now() - lastEvent;
            if (timeSpan.TotalHours > 24d)
            {
                _isClaimable = true;
            }
            else
            {
                _isClaimable = false;
            }


            claimButton.interactable = _isClaimable;
            claimButtonFlash.SetActive(_isClaimable);

            if (!_isClaimable)
            {
                // Remaining seconds are 86400 minus the elapsed seconds. For example, 20 hours
                // elapsed is 72000 s, which leaves 14400 s, or four hours, to format.
                timerLabel.text = TimeTools.ConvertSecondsToStringFormat(86400d - timeSpan.TotalSeconds, "{0}:{1}:{2}", "00");
            }
            else
            {
                timerLabel.text = "0:00:00";
            }
            yield return delay;
        }
    }

    private void GenerateNewRewards(bool firstInit)
    {
        //Set last DailyRewardsEvent
        if (firstInit)
        {
            // A first track gets an event far in the past, so its first slot is claimable as soon
            // as progress allows. A track that replaces a finished one is stamped with the current
            // time, so it waits 24 hours.
            PlayerDataManager.Instance.SaveDailyRewardsEvent(new DateTime(2000, 1, 1));

        }
        else
        {
            PlayerDataManager.Instance.SaveDailyRewardsEvent(UnbiasedTime.Instance.Now());
        }

        lastEvent = PlayerDataManager.Instance.GetLastDailyRewardsEvent();

        //Set dailyRewardsClaimed
        PlayerDataManager.Instance.SaveDailyRewardsClaimed(0);

        //Add reward data and save it
        List<Reward> rewards = new List<Reward>();
        // Slots 1, 5, 9 and 13 give 20, 30, 50 and 80 crystals. Slots 3, 7, 11 and 15 give common,
        // common, rare and epic cards, with 10, 16, 12 and 8 as the second argument. The even
        // slots give 500 + i*100 coins, e.g. 500 at slot 0 and 1900 at slot 14.
        for (int i = 0; i < 16; i++)
        {
            switch (i)
            {
                case 1:
                    rewards.Add(new Reward(RewardType.CRYSTAL, 20));
                    break;
                case 3:
                    rewards.Add(new Reward(GetRandomReleasedCharacterCardFromPool(Rarity.COMMON),10,false));
                    break;
                case 5:
                    rewards.Add(new Reward(RewardType.CRYSTAL, 30));
                    break;
                case 7:
                    rewards.Add(new Reward(GetRandomReleasedCharacterCardFromPool(Rarity.COMMON), 16, false));
                    break;
                case 9:
                    rewards.Add(new Reward(RewardType.CRYSTAL, 50));
                    break;
                case 11:
                    rewards.Add(new Reward(GetRandomReleasedCharacterCardFromPool(Rarity.RARE), 12, false));
                    break;
                case 13:
                    rewards.Add(new Reward(RewardType.CRYSTAL, 80));
                    break;
                case 15:
                    rewards.Add(new Reward(GetRandomReleasedCharacterCardFromPool(Rarity.EPIC), 8, false));
                    break;
                default:
                    rewards.Add(new Reward(RewardType.COIN, 500 + i*100));
                    break;

            }
        }
        PlayerDataManager.Instance.SaveDailyRewardsData(rewards);
    }

    /// <summary>
    /// Draws random entries from the rarity's card list until it finds one marked released.
    /// Random.Range with ints excludes the upper bound, so every index is valid. The rarity's list
    /// must contain a released entry, because the loop only exits on one. Any other rarity returns
    /// Buddy.
    /// </summary>
    private CharacterNameDB.rowIds GetRandomReleasedCharacterCardFromPool(Rarity rarity)
    {
        CharacterNameDB.rowIds rowId = CharacterNameDB.rowIds.Buddy;

        switch (rarity)
        {
            case Rarity.COMMON:
                do
                {
                    rowId = GameSettings.commonCards[UnityEngine.Random.Range(0, GameSettings.commonCards.Count)];
                }
                while (!CharacterDataUtility.Instance.isReleased(rowId.ToString()));
                break;
            case Rarity.RARE:
                do
                {
                    rowId = GameSettings.rareCards[UnityEngine.Random.Range(0, GameSettings.rareCards.Count)];
                }
                while (!CharacterDataUtility.Instance.isReleased(rowId.ToString()));
                break;
            case Rarity.EPIC:
                do
                {
                    rowId = GameSettings.epicCards[UnityEngine.Random.Range(0, GameSettings.epicCards.Count)];
                }
                while (!CharacterDataUtility.Instance.isReleased(rowId.ToString()));
                break;
        }
        return rowId;
    }




    private void RenderRewardsMenu()
    {
        for (int i = 0; i < dailyRewardCardsList.Count; i++)
        {
            dailyRewardCardsList[i].RenderCard(i);
        }
    }

    public void ClaimRewards()
    {
        AudioManager.Instance.Play("event:/UI/Confirm", 0f, default(Vector3));
        //get claimed counter
        int dailyRewardsClaimed = PlayerDataManager.Instance.GetDailyRewardsClaimed();

        //extract reward list
        List<Reward> rewards = new List<Reward>();
        // The claimed counter is the index of the next unclaimed slot and runs from 0 to 15.
        rewards.Add(PlayerDataManager.Instance.GetDailyRewardsData()[dailyRewardsClaimed]);

        //distribute reward
        RewardManager.Instance.InitializeAndSaveRewards(rewards, Rarity.COMMON, false);
        RewardManager.Instance.ShowRewardMenu(true, false);

        //save claimed counter
        dailyRewardsClaimed++;
        PlayerDataManager.Instance.SaveDailyRewardsClaimed(dailyRewardsClaimed);

        //if last day was claimed -> reset
        if (dailyRewardsClaimed == 16)
        {
            // This was the sixteenth claim, at index 15. Regeneration resets the counter to 0 and
            // stamps the current time.
            GenerateNewRewards(false);
        }
        else
        {
            //save last claimed time
            PlayerDataManager.Instance.SaveDailyRewardsEvent(UnbiasedTime.Instance.Now());
            lastEvent = PlayerDataManager.Instance.GetLastDailyRewardsEvent();
        }

        // The timer recomputes this flag from lastEvent on its next tick; the button is locked
        // until then.
        _isClaimable = false;
        claimButton.interactable = _isClaimable;
        // Rendering again lets the cards reflect the new counter.
        RenderRewardsMenu();
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnClaimDailyReward);

        // Registration runs one second later, also looked up by method name.
        Invoke("RegisterNotifications", 1f);
    }


    private void RegisterNotifications()
    {
        ApplePushNotificationsManager.Instance.RegisterPushNotifications();
        AndroidPushNotificationsManager.Instance.RegisterPushNotifications();
    }
}
