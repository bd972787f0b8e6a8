/*
 * Draws one starter pack reward as a card. Every variant and quantity label is hidden first, then
 * only the parts for the reward's type are shown and filled, and the card object is activated
 * last. Hero cards also get a rarity tag sprite and a localized rarity label, both chosen from the
 * hero's rarity.
 */
using Google2u;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class StarterPackCard : MonoBehaviour
{
    [SerializeField]
    private SpriteAtlas rarityAtlas;

    [SerializeField]
    private SpriteAtlas heroAtlas;

    [SerializeField]
    private Image heroCardImage;

    [SerializeField]
    private GameObject coinCard;

    [SerializeField]
    private GameObject crystalCard;

    [SerializeField]
    private GameObject lootCard;

    [SerializeField]
    private Image lootCardIcon;

    [SerializeField]
    private GameObject rarityPanel;

    [SerializeField]
    private Image rarityTag;

    [SerializeField]

    private Text rarityLabel;

    [SerializeField]
    private Text heroQuantityLabel;

    [SerializeField]
    private Text coinQuantityLabel;

    [SerializeField]
    private Text crystalQuantityLabel;

    [SerializeField]
    private Text lootQuantityLabel;

    public void RenderCard(Reward r)
    {
        // Hiding everything first lets the same card be reused for a different reward type without
        // leftover parts showing.
        heroCardImage.gameObject.SetActive(false);
        coinCard.SetActive(false);
        crystalCard.SetActive(false);
        lootCard.SetActive(false);
        rarityPanel.SetActive(false);

        heroQuantityLabel.gameObject.SetActive(false);
        coinQuantityLabel.gameObject.SetActive(false);
        crystalQuantityLabel.gameObject.SetActive(false);
        lootQuantityLabel.gameObject.SetActive(false);

        switch (r.rewardType)
        {
            case RewardType.COIN:
                coinCard.SetActive(true);
                coinQuantityLabel.gameObject.SetActive(true);
                // Coin and crystal amounts show as a bare number, while hero and loot amounts get
                // an "x" prefix, so 3 becomes "x3".
                coinQuantityLabel.text = string.Format("{0}", r.quantity);
                break;

            case RewardType.CRYSTAL:
                crystalCard.SetActive(true);
                crystalQuantityLabel.gameObject.SetActive(true);
                crystalQuantityLabel.text = string.Format("{0}", r.quantity);
                break;

            case RewardType.HERO:
                heroCardImage.gameObject.SetActive(true);
                // The hero sprite is looked up in the atlas by the hero enum's name.
                heroCardImage.sprite = heroAtlas.GetSprite(r.heroName.ToString());

                heroQuantityLabel.gameObject.SetActive(true);
                heroQuantityLabel.text = string.Format("x{0}", r.quantity);
                rarityPanel.SetActive(true);

                // Common is the fallback: a rarity outside the four cases logs an error and still
                // renders as Common.
                UIDB.rowIds rarityTranslation = UIDB.rowIds.Common;
                // The rarity comes back as an int, so each case casts the Rarity enum to int for
                // the comparison.
                switch (CharacterDataUtility.Instance.GetCharacterRarity(r.heroName.ToString()))
                {
                    case (int)Rarity.COMMON:
                        rarityTranslation = UIDB.rowIds.Common;
                        break;
                    case (int)Rarity.RARE:
                        rarityTranslation = UIDB.rowIds.Rare;
                        break;
                    case (int)Rarity.EPIC:
                        rarityTranslation = UIDB.rowIds.Epic;
                        break;
                    case (int)Rarity.LEGENDARY:
                        rarityTranslation = UIDB.rowIds.Legendary;
                        break;
                    default:
                        Debug.LogError("Rarity not supported");
                        break;
                }


                // The tag sprite name is the rarity row name plus "Tag", so an epic hero uses
                // "EpicTag".
                rarityTag.sprite = rarityAtlas.GetSprite(string.Format("{0}Tag", rarityTranslation.ToString()));
                rarityLabel.text = UIDB.Instance.GetRow(rarityTranslation).GetStringDataByIndex(GameManager.language).ToUpper();
                break;

            case RewardType.LOOT:
                lootCard.gameObject.SetActive(true);
                lootCardIcon.sprite = LootDataUtility.Instance.GetIcon(r.loot);
                lootQuantityLabel.gameObject.SetActive(true);
                lootQuantityLabel.text = string.Format("x{0}", r.quantity);
                break;

            // An unsupported type logs an error, but the card is still activated below with all of
            // its parts hidden.
            default:
                Debug.LogError(string.Format("Starter pack reward type: '{0}' not supported", r.rewardType));
                break;
        }

        gameObject.SetActive(true);
    }
}
