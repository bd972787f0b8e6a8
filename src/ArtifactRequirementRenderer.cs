/*
 * Fills one requirement row with an icon and a have/need label for medals, coins or one loot type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactRequirementRenderer : MonoBehaviour
{
    public Image icon;
    public Text quantityLabel;

    /// <summary>
    /// loot is read only for LOOT rows, and Value expects a loot type to have been passed; LOOT
    /// rows with cost 0 are hidden, while medal and coin rows keep their active state.
    /// </summary>
    public void InitializeRenderer(ArtifactRequirementType type, int cost, Loot? loot = Loot.None)
    {
        int inventoryCount = 0;
        if(type == ArtifactRequirementType.LOOT)
        {
            icon.sprite = LootDataUtility.Instance.GetIcon(loot.Value);
            inventoryCount = LootDataManager.Instance.GetLootQuantity(loot.Value);
            if(cost == 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        else if(type == ArtifactRequirementType.HEXCOIN)
        {
            inventoryCount = PlayerDataManager.Instance.GetPlayerGold();
        }
        else if(type == ArtifactRequirementType.MEDAL)
        {
            inventoryCount = LootDataManager.Instance.GetLootQuantity(Loot.Medal);
        }

        // Short rows use rich text: 3 owned against 5 needed gives "<color=red>3</color> /5",
        // while 7 against 5 gives "7/ 5".
        if(inventoryCount >= cost)
        {
            quantityLabel.text = string.Format("{0}/ {1}", inventoryCount, cost);
        }
        else
        {
            quantityLabel.text = string.Format("<color=red>{0}</color> /{1}", inventoryCount, cost);
        }
    }
}
