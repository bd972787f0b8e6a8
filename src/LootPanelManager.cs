/*
 * Writes the stored count of each listed loot kind into its matching label whenever the panel is
 * enabled or RefreshAllLoot is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loot menu's inventory: one quantity label a loot kind.
/// </summary>
public class LootPanelManager : MonoBehaviour
{
    private static LootPanelManager _instance = null;
    public static LootPanelManager Instance { get { return _instance; } }

    [Header("Inventory")]
    public Loot[] lootTypes = new Loot[0];
    public Text[] quantityLabels = new Text[0];

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    void OnEnable()
    {
        RefreshAllLoot();
    }

    public void RefreshAllLoot()
    {
        // Labels pair with lootTypes by index, so quantityLabels needs at least as many entries. A
        // kind that was never stored shows 0.
        for (int i = 0; i < lootTypes.Length; i++)
        {
            quantityLabels[i].text = LootDataManager.Instance.GetLootQuantity(lootTypes[i]).ToString();
        }
    }
}
