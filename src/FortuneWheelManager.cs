using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the fortune wheel menu with the wheel's reward packet; the spin button works when the
/// cooldown since the last spin is over or a free spin is held. When the wheel stops, the prize
/// is granted, the spin time saved and the free spin cleared.
/// </summary>
public class FortuneWheelManager : MonoBehaviour
{
    private static FortuneWheelManager _instance = null;
    public static FortuneWheelManager Instance { get { return _instance; } }

    [Header("Setup")]
    [SerializeField] private GameObject menuRoot;
    [SerializeField] private FortuneWheel fortuneWheel;
    [SerializeField] private Button spinButton;

    [Header("Data")]
    [SerializeField] private RewardPacket rewardPacket;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);

        // The wheel's eight prizes, one a sector, clockwise from the top.
        if (rewardPacket == null)
        {
            rewardPacket = ScriptableObject.CreateInstance<RewardPacket>();
            rewardPacket.rewards = new List<Reward> {
                new Reward(RewardType.COIN, 500), new Reward(RewardType.CRYSTAL, 10),
                new Reward(RewardType.COIN, 1000), new Reward(RewardType.CRYSTAL, 20),
                new Reward(RewardType.COIN, 1500), new Reward(RewardType.CRYSTAL, 30),
                new Reward(RewardType.COIN, 2500), new Reward(RewardType.CRYSTAL, 50) };
        }
    }

    void OnEnable()
    {
        FortuneWheel.OnEndedSpin += GrantPrize;
    }

    void OnDisable()
    {
        FortuneWheel.OnEndedSpin -= GrantPrize;
    }

    bool canSpin
    {
        get
        {
            return PlayerDataManager.Instance.GetFortuneWheelFreeSpinActive()
                || (ServerTime.Instance.now - PlayerDataManager.Instance.GetLastFortuneWheelEvent()).TotalHours >= GameSettings.hoursBetweenSpins;
        }
    }

    public void ShowFortuneWheelMenu()
    {
        fortuneWheel.InitializeWheel(rewardPacket);
        spinButton.interactable = canSpin;
        menuRoot.SetActive(true);
    }

    void GrantPrize(int index)
    {
        spinButton.interactable = false;
        PlayerDataManager.Instance.SaveFortuneWheelEvent(ServerTime.Instance.now);
        PlayerDataManager.Instance.SaveFortuneWheelFreeSpinActive(false);

        RewardManager.Instance.InitializeAndSaveRewards(new List<Reward> { rewardPacket.rewards[index] }, Rarity.COMMON, true);
        menuRoot.SetActive(false);
        RewardManager.Instance.ShowRewardMenu(true, false);
    }
}
