/*
 * Fills one daily-reward card from the player's reward list at a given index. RenderCard first
 * picks the frame style: positions 3, 7, 11 and 15 get the gold frame and a rarity tag, and every
 * other position gets the teal frame. It then compares the index with the count of claimed rewards
 * from PlayerDataManager. Earlier cards show a tick and the day label, while later cards show the
 * reward's art and quantity. The card whose index equals the claimed count is the next to claim
 * and gets a flash that matches its frame colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;
using Google2u;

public class DailyRewardCard : MonoBehaviour
{
    [Header("Data & Assets")]
    [SerializeField] SpriteAtlas dailyRewardsAtlas;
    [Header("UI Elements")]
    [SerializeField] Image frameImage;
    [SerializeField] Text dayLabel;
    [SerializeField] Text quantityLabel;
    [SerializeField] GameObject deboss;
    [SerializeField] Image heroImage;
    [SerializeField] Image itemImage;
    [SerializeField] Image tickImage;
    [SerializeField] GameObject tealFlash;
    [SerializeField] GameObject goldFlash;

    [Header("Rarity Elements")]
    [SerializeField] GameObject rarityPanel;
    [SerializeField] Image rarityImage;
    [SerializeField] SpriteAtlas rarityAtlas;
    [SerializeField] Text rarityLabel;
    [SerializeField] GameObject epicGlow;

    [SerializeField] Color coinLabelColor;
    [SerializeField] Color crystalLabelColor;
    [SerializeField] Color goldDayLabelColor;

    [SerializeField] DailyRewardsManager dailyRewardsManager;

    /// <summary>
    /// Sets every element on the card each call, so the same card object can be redrawn for another
    /// index; index is zero-based and is shown to the player as index + 1.
    /// </summary>
    public void RenderCard(int index)
    {
        // Get Reward from Player Data
        var reward =  PlayerDataManager.Instance.GetDailyRewardsData()[index];

        // These four positions (days 4, 8, 12 and 16) are the gold cards. On gold cards the rarity
        // panel replaces the day label, which is hidden although its text is still set below.
        if (index == 3 || index == 7 || index == 11 || index == 15)     // If Index is a special card (Gold)
        {
            frameImage.sprite = dailyRewardsAtlas.GetSprite("GoldFrame");
            dayLabel.color = goldDayLabelColor;
            deboss.SetActive(true);
            rarityPanel.SetActive(true);
            dayLabel.gameObject.SetActive(false);

            // Indices 3 and 7 both use the Common tag, 11 uses Rare and 15 uses Epic. The tag text
            // comes from the UIDB row for the current GameManager.language and is upper-cased.
            if (index == 3 || index == 7)
            {
                rarityImage.sprite = rarityAtlas.GetSprite("CommonTag");
                rarityLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.Common).GetStringDataByIndex(GameManager.language).ToUpper();
            }
            else if (index == 11)
            {
                rarityImage.sprite = rarityAtlas.GetSprite("RareTag");
                rarityLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.Rare).GetStringDataByIndex(GameManager.language).ToUpper();
            }
            else if (index == 15)
            {
                epicGlow.SetActive(true);
                rarityImage.sprite = rarityAtlas.GetSprite("EpicTag");
                rarityLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.Epic).GetStringDataByIndex(GameManager.language).ToUpper();
            }
        }
        else                                                            // If Index is a normal card (Teal)
        {
            frameImage.sprite = dailyRewardsAtlas.GetSprite("TealFrame");
            dayLabel.color = Color.white;
            deboss.SetActive(false);
        }

        // GetDailyRewardsClaimed is used as a count. For example, with 5 claimed, indices 0 to 4
        // take this branch, index 5 flashes, and 6 and later show their reward with no flash.
        if (index < PlayerDataManager.Instance.GetDailyRewardsClaimed())  // If Index has already been claimed, apply claimed theme to card
        {
            tickImage.gameObject.SetActive(true);
            heroImage.gameObject.SetActive(false);
            itemImage.gameObject.SetActive(false);
            quantityLabel.gameObject.SetActive(false);
            goldFlash.SetActive(false);
            tealFlash.SetActive(false);
            // The UIDB Day string is used as a format string with the one-based day as argument 0,
            // so index 0 shows as day 1.
            dayLabel.text = string.Format(UIDB.Instance.GetRow(UIDB.rowIds.Day).GetStringDataByIndex(GameManager.language), (index + 1));
        }
        else                                                            // Else (Index has not been claimed)
        {
            // Both reward images are switched off first, so only the one that matches the reward
            // type is turned back on. A type outside these four shows the quantity with no image.
            tickImage.gameObject.SetActive(false);
            heroImage.gameObject.SetActive(false);
            itemImage.gameObject.SetActive(false);
            quantityLabel.gameObject.SetActive(true);

            if (reward.rewardType == RewardType.HERO)                          // If Reward Type is Hero
            {
                heroImage.gameObject.SetActive(true);
                heroImage.sprite = CharacterDataUtility.Instance.GetCard(reward.heroName);
                quantityLabel.color = Color.white;
            }
            else if (reward.rewardType == RewardType.LOOT)                     // If Reward Type is Loot
            {
                itemImage.gameObject.SetActive(true);
                itemImage.sprite = LootDataUtility.Instance.GetIcon(reward.loot);
                quantityLabel.color = Color.white;
            }
            else if (reward.rewardType == RewardType.COIN)                    // If Reward Type is Coin
            {
                itemImage.gameObject.SetActive(true);
                itemImage.sprite = dailyRewardsAtlas.GetSprite("HexCoin");
                quantityLabel.color = coinLabelColor;
            }
            else if (reward.rewardType == RewardType.CRYSTAL)                  // If Reward Type is Crystal
            {
                itemImage.gameObject.SetActive(true);
                itemImage.sprite = dailyRewardsAtlas.GetSprite("HexCrystal");
                quantityLabel.color = crystalLabelColor;
            }

            dayLabel.text = string.Format(UIDB.Instance.GetRow(UIDB.rowIds.Day).GetStringDataByIndex(GameManager.language), (index + 1));

            // The quantity is shown with an "x" in front, so a quantity of 50 shows as "x50".
            quantityLabel.text = $"x{reward.quantity}";

            // Only the card at the claimed count can be collected next. Its flash colour follows
            // the same gold positions as the frame, and all other unclaimed cards have both
            // flashes turned off.
            if (index == PlayerDataManager.Instance.GetDailyRewardsClaimed())
            {
                if (index == 3 || index == 7 || index == 11 || index == 15)     // If Special Card (Gold)
                {
                    goldFlash.SetActive(true);
                    tealFlash.SetActive(false);
                }
                else                                                            // Else (Normal Teal)
                {
                    goldFlash.SetActive(false);
                    tealFlash.SetActive(true);
                }
            }
            else
            {
                goldFlash.SetActive(false);
                tealFlash.SetActive(false);
            }
        }
    }
}
