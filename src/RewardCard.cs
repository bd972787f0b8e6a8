using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of the reward screen: the reward's icon, amount and name, a NEW badge, and for hero
/// cards a bar of the cards held against the next unlock or level.
/// </summary>
public class RewardCard : MonoBehaviour {
    [Header ("Card")]
    [SerializeField] private Image icon;
    [SerializeField] private Text quantityLabel;
    [SerializeField] private Text nameLabel;
    [SerializeField] private GameObject newBadge;

    [Header ("Hero Bar")]
    [SerializeField] private GameObject heroBar;
    [SerializeField] private Image heroBarFill;
    [SerializeField] private Text heroBarLabel;

    [HideInInspector]
    public RewardType rewardType;
    private Reward reward;

    public void InitializeRewardCard (Reward _reward) {
        reward = _reward;
        rewardType = reward.rewardType;
        icon.sprite = LootDataUtility.Instance.GetRewardIcon (reward);
        quantityLabel.text = string.Format ("x{0}", reward.quantity);
        nameLabel.text = GetRewardName ();
        newBadge.SetActive (reward.isNew);
        heroBar.SetActive (false);
    }

    string GetRewardName () {
        switch (rewardType) {
            case RewardType.COIN: return Google2u.UIDB.Instance.GetRow (Google2u.UIDB.rowIds.HexCoins).GetStringDataByIndex (GameManager.language);
            case RewardType.CRYSTAL: return Google2u.UIDB.Instance.GetRow (Google2u.UIDB.rowIds.HexCrystals).GetStringDataByIndex (GameManager.language);
            case RewardType.LOOT: return LootDataUtility.Instance.GetLootDisplayName (reward.loot);
            case RewardType.HERO: return reward.heroName.ToString ();
            case RewardType.TECH: return reward.techType.ToString ();
            default: return reward.rewardType.ToString ().Replace ('_', ' ');
        }
    }

    /// <summary>
    /// Reveals the card; a hero card's bar shows the cards now held.
    /// </summary>
    public void ShowCard () {
        gameObject.SetActive (true);
        if (rewardType == RewardType.HERO) {
            string hero = reward.heroName.ToString ();
            int held = CharacterDataManager.Instance.GetCharacterQuantity (hero);
            int needed = CharacterDataManager.Instance.IsUnlocked (hero)
                ? CharacterDataUtility.Instance.GetCardQuantityToLevel (CharacterDataManager.Instance.GetCharacterLevel (hero) + 1)
                : CharacterDataUtility.Instance.GetCardQuantityToUnlock (hero);
            heroBar.SetActive (true);
            heroBarLabel.text = string.Format ("{0}/{1}", held, needed);
            heroBarFill.fillAmount = needed == 0 ? 1f : Mathf.Clamp01 ((float) held / needed);
        }
    }

    /// <summary>
    /// Moves the card from the centre onto its slot, taking the slot's size.
    /// </summary>
    public void MoveCard (Transform slot) {
        transform.position = slot.position;
        transform.localScale = slot.localScale;
    }
}
