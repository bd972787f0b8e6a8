using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quantity picker a shop card opens: shows a copy of the card, lets the player pick how many
/// to buy and calls the card back on confirm with (quantity, total cost, pack amount).
/// Real-money (CASH) cards never call back: they are bought through billing.
/// </summary>
public class PurchaseMenuManager : MonoBehaviour
{
    private static PurchaseMenuManager _instance = null;
    public static PurchaseMenuManager Instance { get { return _instance; } }

    [Header("Card")]
    [SerializeField] private Transform cardRoot;

    [Header("Quantity")]
    [SerializeField] private Text quantityLabel;
    [SerializeField] private Text costLabel;
    [SerializeField] private Button increaseButton;
    [SerializeField] private Button decreaseButton;

    private Purchasable card;
    private GameObject cardCopy;
    private Action<int, int, int> callback;
    private int quantity;
    private int maxQuantity;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void InitializePurchaseMenu(Purchasable _card, Action<int, int, int> _callback)
    {
        if (_card.currency == Currency.CASH) {
            Debug.LogWarning("Real-money items are bought through billing");
            return;
        }

        card = _card;
        callback = _callback;
        quantity = 1;

        int itemsLeft = card.purchaseLimit == PurchaseLimit.Infinite ? int.MaxValue : card.totalItems - card.itemsPurchased;
        // Chests and coin and crystal packs grant one pack whatever the quantity, so they sell one at a time.
        bool byUnit = card.purchaseType == PurchaseType.Hero || card.purchaseType == PurchaseType.Loot;
        maxQuantity = byUnit ? itemsLeft : Mathf.Min(1, itemsLeft);

        if (cardCopy) Destroy(cardCopy);
        cardCopy = Instantiate(card.gameObject, cardRoot);

        Render();
        MenuEventManager.Instance.ShowMenu("PurchaseMenu");
    }

    public void IncreaseQuantity()
    {
        if (card && quantity < maxQuantity) quantity++;
        Render();
    }

    public void DecreaseQuantity()
    {
        if (quantity > 1) quantity--;
        Render();
    }

    public void Confirm()
    {
        if (!card) return;

        int amount = card.consumableCount;
        // Main-shop packs hold the GameSettings amounts.
        if (card.initializeOnStart && card.purchaseType == PurchaseType.Coin) amount = GameSettings.coinShopAmount[card.inAppItemIndex];
        if (card.initializeOnStart && card.purchaseType == PurchaseType.Crystal) amount = GameSettings.crystalShopAmount[card.inAppItemIndex];

        Action<int, int, int> _callback = callback;
        int _quantity = quantity, _cost = TotalCost();
        Close();
        _callback(_quantity, _cost, amount);
    }

    public void Cancel()
    {
        Close();
    }

    private int TotalCost()
    {
        return card.latestItemCost * quantity;
    }

    private void Render()
    {
        if (!card) return;
        quantityLabel.text = quantity.ToString();
        costLabel.text = TotalCost().ToString();
        increaseButton.interactable = quantity < maxQuantity;
        decreaseButton.interactable = quantity > 1;
    }

    private void Close()
    {
        if (cardCopy) Destroy(cardCopy);
        card = null;
        callback = null;
        MenuEventManager.Instance.HideMenu("PurchaseMenu");
    }
}
