/*
 * A shop card that displays one item (a hero card, loot, a chest, or a coin or crystal pack) and
 * runs its purchase. Callers set it up through InitializeFromData or InitializeDailyCard, or
 * OnEnable does it when initializeOnStart is set. Initialize dispatches on purchaseType to a
 * per-type setup that fills sprites and localized labels and then calls RefreshCard. RefreshCard
 * re-reads limited purchase counts and recomputes the quantity and cost labels through
 * latestItemCost; it also runs whenever a claim-rewards action is reported. TryToBuy opens the
 * purchase menu with PurchaseCallback for in-game currencies, while store products go through
 * OnIAPPurchaseComplete, login verification and server validation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.U2D;
using PlayFab;
using PlayFab.ClientModels;

public class Purchasable : ButtonBehaviour {

    // Turn off for prefabs not used by the main shop (Event Shop cards for example)
    public bool initializeOnStart;

    [Header("Data & Assets")]
    [SerializeField] public PurchaseType purchaseType;
    public Currency currency;
    [HideInInspector] public Loot lootCurrency;
    /// <summary>
    /// Holds one price per item slot; latestItemCost reads the slot at itemsPurchased for Daily and
    /// Promo limits, and slot 0 for Infinite and EventLimited.
    /// </summary>
    [SerializeField] [HideInInspector] public List<int> costList;
    [HideInInspector][SerializeField] public string IAPCost;
    /// <summary>
    /// Refreshed from PlayerDataManager in RefreshCard only for Daily and EventLimited limits; for
    /// other limits it keeps whatever value it already has.
    /// </summary>
    [HideInInspector][SerializeField] public int itemsPurchased;
    [HideInInspector][SerializeField] public int totalItems;

    [SerializeField] public PurchaseLimit purchaseLimit;
    [SerializeField] protected SpriteAtlas cardsAtlas;
    [SerializeField] protected SpriteAtlas lootAtlas;
    [SerializeField] protected SpriteAtlas chestsAtlas;
    [SerializeField] protected SpriteAtlas iapAtlas;
    [SerializeField] protected SpriteAtlas shopAtlas;
    [SerializeField] protected Sprite hexCoinSprite;
    [SerializeField] protected Sprite hexCrystalSprite;

    [HideInInspector] public string heroName = string.Empty;
    [Header("General Elements")]
    public Rarity rarity;
    [SerializeField] protected Text headerLabel;
    [SerializeField] protected Image itemImage;
    [SerializeField] public Text contentLabel;
    [SerializeField] protected Image currencyIcon;
    [SerializeField] protected Text costLabel;
    [SerializeField] protected Text quantityLabel;

    [Header("Hero Elements")]
    [SerializeField] protected GameObject levelBarGroup;
    [SerializeField] protected Text levelBarLabel;
    [SerializeField] protected Image levelBarFill;
    [SerializeField] protected Image levelBar;
    [SerializeField] protected GameObject barFlash;
    [SerializeField] protected GameObject levelUpArrow;

    [Header("Loot Elements")]
    [HideInInspector] public Loot loot;
    [HideInInspector] public int lootQuantity = 1;

    [Header("IAP")]
    public int inAppItemIndex;
    /// <summary>
    /// Pack amount shown on coin and crystal cards that are not initialized on start, in place of
    /// the GameSettings amount.
    /// </summary>
    public int consumableCount;

    [Header("Event Item Index")]
    [SerializeField] private int eventItemIndex;
    /// <summary>
    /// Carries the product from OnIAPPurchaseComplete to AccountVerified, because the login
    /// callback receives only a bool.
    /// </summary>
    private Product productToValidate;

    /// <summary>
    /// Copies the data onto this card, fills costList with totalItems copies of pd.cost and then
    /// runs the per-type setup. For example, a Daily hero entry with totalItems 0 becomes
    /// totalItems 1 with costList [cost]. An Infinite entry fills 9,999,999 identical entries,
    /// although latestItemCost reads only entry 0 for that limit.
    /// </summary>
    public void InitializeFromData(PurchasableData pd, int index) {
        eventItemIndex = index;
        purchaseType = pd.purchaseType;
        heroName = pd.heroName.ToString();
        loot = pd.loot;
        lootQuantity = pd.lootQuantity;
        rarity = pd.rarity;
        purchaseLimit = pd.purchaseLimit;
        totalItems = pd.totalItems;
        currency = pd.currency;
        lootCurrency = pd.lootCurrency;
        consumableCount = pd.consumableCount;

        // Coin and crystal types take their option index from the data's graphic value cast to
        // int; other types keep the serialized inAppItemIndex.
        if (purchaseType == PurchaseType.Coin) {
            inAppItemIndex = (int)pd.hexCoinGraphic;
        }

        if (purchaseType == PurchaseType.Crystal) {
            inAppItemIndex = (int)pd.hexCrystalGraphic;
        }

        // some types of purchasables only have a cost entry for the first item
        // but have an unlimited number to purchase, like a Hero. 
        if (totalItems < 1) {
            totalItems = 1;
        }

        if (purchaseLimit == PurchaseLimit.Infinite) {
            totalItems = 9999999;
        }

        List<int> tempCostList = new List<int>();
        for (int i = 0; i < totalItems; i++) {
            tempCostList.Add(pd.cost);
        }

        // costList must be set before Initialize, because the per-type setup reads it; for
        // example, InitializeHexCoin shows costList[0] on cards not initialized on start.
        costList = tempCostList;
        Initialize();
    }

    private void OnEnable() {

        // Only cards flagged for the main shop set themselves up here; all other cards wait for
        // InitializeFromData or InitializeDailyCard.
        if (initializeOnStart) {
            if(GameManager.Instance) {
                Initialize();
            }
            else {
                // When GameManager is not ready yet, Initialize is retried once by name after 0.1
                // seconds; there is no further retry if it is still missing then.
                Invoke("Initialize", 0.1f);
            }
        }
        
        // Subscribes on every enable and OnDisable unsubscribes, so an enabled card holds one
        // subscription.
        PlayerActionTracker.OnPlayerAction += HandlePlayerAction;
    }

    // an object can be set to inactive but the object stays in memory. 
    // it's not until it's destroyed that it stops listening.
    private void OnDisable() {
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
    }

    private void OnDestroy() {
        // Removing a handler that is not subscribed does nothing in C#, so unsubscribing again
        // after OnDisable is harmless.
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
    }


    /// <summary>
    /// Only OnClaimRewards refreshes the card, so counts and prices update after rewards are
    /// claimed; the extra string parameters are ignored.
    /// </summary>
    private void HandlePlayerAction(PlayerAction action, params string[] param) {

        if (action == PlayerAction.OnClaimRewards) {
            RefreshCard();
        }
    }


    private void Initialize() {

        // Hides the arrow first so that only SetupLevelBar, which runs for hero cards only, can
        // show it again.
        if (levelUpArrow) {
            levelUpArrow.SetActive(false);
        }

        switch (purchaseType) {
            case PurchaseType.Chest:
                InitializeChest();
                break;
            case PurchaseType.Coin:
                InitializeHexCoin();
                break;
            case PurchaseType.Crystal:
                InitializeHexCrystal();
                break;
            case PurchaseType.Hero:
                InitializeHeroCard();
                break;
            case PurchaseType.Loot:
                InitializeLoot();
                break;
            // Types not listed get no setup, so their labels keep their authored values.
            default:
                break;
        }
    }


    /// <summary>
    /// Sets up a daily hero offer from values the caller supplies, using the same steps as
    /// InitializeHeroCard. It does not set purchaseType or purchaseLimit, so RefreshCard uses the
    /// values already on the card, and the level bar appears only if purchaseType is Hero. Unlike
    /// Initialize, it does not hide levelUpArrow first.
    /// </summary>
    public void InitializeDailyCard(Rarity _heroRarity, string _heroName, int _totalItems, List<int> _costList, Currency _currency) {

        rarity = _heroRarity;
        heroName = _heroName;
        totalItems = _totalItems;
        costList = _costList;
        currency = _currency;

        // Hero sprites are looked up in the cards atlas by the hero's name string.
        itemImage.sprite = cardsAtlas.GetSprite(heroName);
        contentLabel.gameObject.SetActive(false);
        InitializeCurrencyIcon();
        InitializeRarityLabel();
        InitializeQuantityLabel();
        RefreshCard();
    }


    /// <summary>
    /// Uses the hero data already on the card; the content label is hidden because the level bar
    /// takes its place once RefreshCard runs.
    /// </summary>
    public void InitializeHeroCard() {
        itemImage.sprite = cardsAtlas.GetSprite(heroName);
        contentLabel.gameObject.SetActive(false);
        InitializeCurrencyIcon();
        InitializeRarityLabel();
        InitializeQuantityLabel();
        RefreshCard();
    }


    public void InitializeLoot() {

        // The loot sprite name is the loot enum name, and the content reads like "<display name> x
        // 3" for lootQuantity 3.
        itemImage.sprite = lootAtlas.GetSprite(loot.ToString());
        levelBarGroup.gameObject.SetActive(false);
        InitializeCurrencyIcon();
        InitializeRarityLabel();
        InitializeQuantityLabel();
        contentLabel.text = string.Format("{0} x {1}", LootDataUtility.Instance.GetLootDisplayName(loot), lootQuantity);
        contentLabel.gameObject.SetActive(true);
        RefreshCard();
    }


    /// <summary>
    /// Rarity selects the chest's cost, its reward counts and its sprite. A rarity outside the four
    /// cases leaves the cost at 0, the reward list empty and the sprite unchanged.
    /// </summary>
    private void InitializeChest() {

        int _cardCost = 0;
        List<int> _chestRewards = new List<int>();

        switch (rarity) {
            case Rarity.COMMON:
                _cardCost = GameSettings.commonChestCost;
                _chestRewards = GameSettings.commonChestRewards;
                itemImage.sprite = chestsAtlas.GetSprite("CommonChest");
                break;
            case Rarity.RARE:
                _cardCost = GameSettings.rareChestCost;
                _chestRewards = GameSettings.rareChestRewards;
                itemImage.sprite = chestsAtlas.GetSprite("RareChest");
                break;
            case Rarity.EPIC:
                _cardCost = GameSettings.epicChestCost;
                _chestRewards = GameSettings.epicChestRewards;
                itemImage.sprite = chestsAtlas.GetSprite("EpicChest");
                break;
            case Rarity.LEGENDARY:
                _cardCost = GameSettings.legendaryChestCost;
                _chestRewards = GameSettings.legendaryChestRewards;
                itemImage.sprite = chestsAtlas.GetSprite("LegendaryChest");
                break;
        }

        // Main-shop chests price themselves with the single GameSettings cost; event chests keep
        // the costList their caller supplied.
        if (initializeOnStart) {
            // Otherwise cost is set from a pool
            costList = new List<int>();
            costList.Add(_cardCost);
        }

        if (costLabel) {
            // Written through latestItemCost so that it respects the limit type; RefreshCard
            // rewrites it after the purchase count has been refreshed.
            costLabel.text = latestItemCost.ToString();
        }

        InitializeCurrencyIcon();
        InitializeRarityLabel();
        InitializeQuantityLabel();

        // Builds a header line followed by one line per nonzero reward count, where index 0 to 3
        // maps to common through legendary. Rewards [5, 2, 0, 0] give "<unlock text>\n5 <common
        // text>\n2 <rare text>\n". A count at index 4 or above is printed with no rarity text.
        string _chestContents = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.BuyToUnlock).GetStringDataByIndex(GameManager.language) + "\n";
        for (int i = 0; i < _chestRewards.Count; i++) {
            if (_chestRewards[i] != 0) {
                string _addedText = string.Empty;
                switch (i) {
                    case 0:
                        _addedText = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Common).GetStringDataByIndex(GameManager.language);
                        break;
                    case 1:
                        _addedText = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Rare).GetStringDataByIndex(GameManager.language);
                        break;
                    case 2:
                        _addedText = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Epic).GetStringDataByIndex(GameManager.language);
                        break;
                    case 3:
                        _addedText = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Legendary).GetStringDataByIndex(GameManager.language);
                        break;
                }
                _chestContents += string.Format("{0} {1}\n", _chestRewards[i], _addedText);
            }
        }

        contentLabel.text = _chestContents;
        contentLabel.gameObject.SetActive(true);
        levelBarGroup.gameObject.SetActive(false);
        RefreshCard();
    }


    // only 3 options for sale
    private void InitializeHexCoin() {
        
        if (initializeOnStart) {
            costList = new List<int>();

            // Only Infinite main-shop packs get a GameSettings price here; for other limits the
            // list stays empty.
            if (purchaseLimit == PurchaseLimit.Infinite) {
                costList.Add(GameSettings.coinShopCosts[inAppItemIndex]);
            }
        }
        

        if (costLabel) {
            // Coin cards show costList[0] directly instead of going through latestItemCost.
            costLabel.text = costList[0].ToString();
        }

        InitializeCurrencyIcon();
        InitializeQuantityLabel();

        // The pack amount reads like "+500 <coins text>", taken from GameSettings for main-shop
        // cards and from consumableCount for others.
        if (initializeOnStart) {
            // initialized via GameSettings
            contentLabel.text = string.Format("+{0} {1}", GameSettings.coinShopAmount[inAppItemIndex],
                Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.HexCoins).GetStringDataByIndex(GameManager.language));
        }
        else { 
            // initialized via SpecialOfferData
            contentLabel.text = string.Format("+{0} {1}", consumableCount,
                Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.HexCoins).GetStringDataByIndex(GameManager.language));
        }
       
        // An index outside 0 to 2 leaves the header text unchanged.
        switch(inAppItemIndex) {
            case 0:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCoin0).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 1:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCoin1).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 2:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCoin2).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
        }

        // The sprite name is formed from the index, so index 2 looks up "Coin2" in the IAP atlas.
        itemImage.sprite = iapAtlas.GetSprite("Coin" + inAppItemIndex);
        contentLabel.gameObject.SetActive(true);
        levelBarGroup.gameObject.SetActive(false);
        RefreshCard();
    }

    // only 6 options for sale
    private void InitializeHexCrystal() {

        // Only event crystal cards get their cost written here. RefreshCard's Infinite and Promo
        // branch skips crystals, so a main-shop crystal card with those limits never has its cost
        // label written by this class.
        if (!initializeOnStart) {
            if (costLabel) {
                costLabel.text = costList[0].ToString();
            }
        }
        
        InitializeCurrencyIcon();
        InitializeQuantityLabel();

        // Same amount source rule as coins: GameSettings for the main shop, consumableCount
        // otherwise.
        if (initializeOnStart) {
            contentLabel.text = string.Format("+{0} {1}", GameSettings.crystalShopAmount[inAppItemIndex], 
                Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.HexCrystals).GetStringDataByIndex(GameManager.language));
        }
        else {
            contentLabel.text = string.Format("+{0} {1}", consumableCount,
                Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.HexCrystals).GetStringDataByIndex(GameManager.language));
        }

        // An index outside 0 to 5 leaves the header unchanged.
        switch (inAppItemIndex) {
            case 0:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal0).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 1:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal1).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 2:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal2).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 3:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal3).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 4:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal4).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case 5:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.InAppCrystal5).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
        }

        itemImage.sprite = iapAtlas.GetSprite("Crystal" + inAppItemIndex);
        contentLabel.gameObject.SetActive(true);
        levelBarGroup.gameObject.SetActive(false);
        RefreshCard();
    }


    /// <summary>
    /// Sets the header to the upper-cased localized rarity name; a rarity outside the four cases
    /// leaves it unchanged. Coin and crystal setups skip this step because they write their own
    /// header.
    /// </summary>
    private void InitializeRarityLabel() {
        // header label
        switch (rarity) {
            case Rarity.COMMON:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Common).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case Rarity.RARE:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Rare).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case Rarity.EPIC:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Epic).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
            case Rarity.LEGENDARY:
                headerLabel.text = Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Legendary).GetStringDataByIndex(GameManager.language).ToUpper();
                break;
        }
    }


    /// <summary>
    /// Cash hides the icon, because the price is a store price; loot prices use the sprite named
    /// after lootCurrency in the loot atlas. Other currency values leave the icon as it is.
    /// </summary>
    private void InitializeCurrencyIcon() {

        // cost label
        switch (currency) {
            case Currency.HEXCOIN:
                currencyIcon.gameObject.SetActive(true);
                currencyIcon.sprite = hexCoinSprite;
                break;
            case Currency.HEXCRYSTAL:
                currencyIcon.gameObject.SetActive(true);
                currencyIcon.sprite = hexCrystalSprite;
                break;
            case Currency.LOOT:
                currencyIcon.gameObject.SetActive(true);
                currencyIcon.sprite = lootAtlas.GetSprite(lootCurrency.ToString());
                break;
            case Currency.CASH:
                currencyIcon.gameObject.SetActive(false);
                break;
        }
    }


    /// <summary>
    /// Daily and EventLimited cards are left alone here because RefreshCard writes their remaining
    /// count. Promo shows the items-left text with 1, and Infinite clears the label.
    /// </summary>
    private void InitializeQuantityLabel() {

        switch (purchaseLimit) {
            case PurchaseLimit.Daily:
                break;
            case PurchaseLimit.EventLimited:
                break;
            case PurchaseLimit.Promo:
                quantityLabel.text = string.Format(Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.ItemsLeft).GetStringDataByIndex(GameManager.language), 1);
                break;
            case PurchaseLimit.Infinite:
                quantityLabel.text = string.Empty;
                break;
        }
    }

    // if you buy a hero card and get an event notification you can call refresh card 
    public void RefreshCard() {

        // pull data from PlayerDataManager
        switch (purchaseLimit) {
            // Daily counts are keyed by rarity, matching SaveDailyCardPurchased in
            // PurchaseCallback.
            case PurchaseLimit.Daily:
                // The rarity can change after the prefab is instantiated,
                // so the number is retrieved every time.
                itemsPurchased = PlayerDataManager.Instance.GetDailyCardsPurchased(rarity);
                break;
            case PurchaseLimit.EventLimited:
                // Event counts are keyed by eventItemIndex, matching SaveEventItemsPurchased.
                itemsPurchased = PlayerDataManager.Instance.GetEventItemsPurchased(eventItemIndex);
                break;
            case PurchaseLimit.Infinite:
                break;
            case PurchaseLimit.Promo:
                break;
            default:
                Debug.LogWarning("No such purchase limit type");
                break;
        }

        // Remaining stock is totalItems minus itemsPurchased, formatted into the localized
        // items-left text; a total of 3 with 1 bought shows 2. The cost shows "-" when
        // latestItemCost is 0, which for Daily happens once itemsPurchased reaches totalItems.
        if (purchaseLimit != PurchaseLimit.Infinite && purchaseLimit != PurchaseLimit.Promo) {
            // format the color for count
            quantityLabel.text = string.Format(Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.ItemsLeft).GetStringDataByIndex(GameManager.language), totalItems - itemsPurchased);
            // Do we have items left for sale?
            if (latestItemCost == 0 && costLabel) {
                costLabel.text = "-";
            }
            else if (costLabel) {
                costLabel.text = latestItemCost.ToString();
            }
        }
        else if (costLabel && purchaseType != PurchaseType.Crystal && !initializeOnStart) {
            // for Infinite and Promo, recheck the price. 
            // This insures the cost label updates when Initialized on OnEnable.
            costLabel.text = latestItemCost.ToString();
        }
        

        // SetLevelProgress must run first, because SetupLevelBar reads the fill amount it writes.
        if (purchaseType == PurchaseType.Hero) {
            SetLevelProgress();
            SetupLevelBar();
        }
    }

    /// <summary>
    /// Picks the unlock or level bar sprite based on whether the hero is unlocked, then shows the
    /// flash and the arrow only when the fill is full, meaning the owned cards meet the next
    /// requirement.
    /// </summary>
    private void SetupLevelBar() {

        levelBarGroup.gameObject.SetActive(true);
        bool unlocked = CharacterDataManager.Instance.IsUnlocked(heroName);

        if (unlocked) {
            levelBar.sprite = shopAtlas.GetSprite("LevelBar");
        }
        else {
            levelBar.sprite = shopAtlas.GetSprite("UnlockBar");
        }

        if (levelBarFill.fillAmount >= 1) {
            barFlash.SetActive(true);
            levelUpArrow.SetActive(true);
        }
        else {
            barFlash.SetActive(false);
            levelUpArrow.SetActive(false);
        }
    }



    // I can tap buy and place the item in the currency without dragging
    public void TryToBuy() {

        // 1 - the item has no limit
        // 2 - the item has a limit and there are items left
        if (purchaseLimit == PurchaseLimit.Infinite || (itemsPurchased != totalItems)) {
            PurchaseMenuManager.Instance.InitializePurchaseMenu(this, PurchaseCallback);
        }
        else {
            Debug.Log("No more items to buy");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
                Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.NoItems).GetStringDataByIndex(GameManager.language),
                null, null, PopUpColor.TEAL, ButtonOption.SINGLE, null), false);
        }
    }

    // this is for hexcoins and crystals 
    private void PurchaseCallback(int _quantity, int _cost, int _consumableQuantity) {

        switch (currency) {

            case Currency.HEXCOIN:
                // Payment saves a negative delta of the cost, so a cost of 250 subtracts 250 from
                // the current balance.
                if (PlayerDataManager.Instance.GetPlayerGold() >= _cost) {
                    PlayerDataManager.Instance.SavePlayerGold(-_cost, false);
                }
                else {
                    Debug.Log("Insufficient Hex Coins");
                    GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.NoCoin).GetStringDataByIndex(GameManager.language),
                        null, "HexCoin", PopUpColor.PURPLE, ButtonOption.SINGLE, null), true);
                    return;
                }
                break;

            case Currency.HEXCRYSTAL:
                if (PlayerDataManager.Instance.GetPlayerCrystal() >= _cost) {
                    PlayerDataManager.Instance.SavePlayerCrystal(-_cost, false);
                }
                else {
                    Debug.Log("Insufficient Hex Crystals");
                    GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.NoCrystal).GetStringDataByIndex(GameManager.language),
                        null, "HexCrystal", PopUpColor.PURPLE, ButtonOption.SINGLE, null), false);
                    return;
                }
                break;
            case Currency.LOOT:

                // Loot prices are paid in the lootCurrency item, not in the loot being bought.
                if (LootDataManager.Instance.GetLootQuantity(lootCurrency) >= _cost) {
                    LootDataManager.Instance.SaveNewLootData(lootCurrency, -_cost);
                }
                else {
                    Debug.Log("Insufficient Loot");
                    GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
                        Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.NoLoot).GetStringDataByIndex(GameManager.language),
                        null, null, PopUpColor.PURPLE, ButtonOption.SINGLE, null), false);
                    return;
                }

                break;
            case Currency.CASH:
                Debug.LogError("CALL THE APP STORE WE HAVE A SALE");
                break;
            default:
                Debug.LogError("Invalid Currency");
                break;
        }

        // The report's first argument is the shop prefix plus the item type. The second is the
        // rarity, "option" plus the pack index, the loot name or the hero name.
        if (initializeOnStart) {
            switch (purchaseType) {
                case PurchaseType.Chest:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "mainShopChest", rarity.ToString());
                    break;
                case PurchaseType.Coin:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "mainShopCoin", "option" + inAppItemIndex.ToString());
                    break;
                case PurchaseType.Crystal:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "mainShopCrystal", "option" + inAppItemIndex.ToString());
                    break;
                case PurchaseType.Loot:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "mainShopLoot", loot.ToString());
                    break;
                case PurchaseType.Hero:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "mainShopHero", heroName);
                    break;
                default:
                    break;
            }
        }
        else {
            switch (purchaseType) {
                case PurchaseType.Chest:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "eventShopChest", rarity.ToString());
                    break;
                case PurchaseType.Coin:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "eventShopCoin", "option" + inAppItemIndex.ToString());
                    break;
                case PurchaseType.Crystal:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "eventShopCrystal", "option" + inAppItemIndex.ToString());
                    break;
                case PurchaseType.Loot:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "eventShopLoot", loot.ToString());
                    break;
                case PurchaseType.Hero:
                    PlayerActionTracker.Instance.ReportAction(PlayerAction.OnPurchaseItem, "eventShopHero", heroName);
                    break;
                default:
                    break;
            }
        }
        

        List<Reward> _rewards = new List<Reward>();

        switch (purchaseType) {

            case PurchaseType.Hero:

                // save the cards bought for limited purchases
                if (purchaseLimit == PurchaseLimit.Daily) {
                    PlayerDataManager.Instance.SaveDailyCardPurchased(rarity, _quantity, Operation.Addition);
                }
                else if (purchaseLimit == PurchaseLimit.EventLimited) {
                    PlayerDataManager.Instance.SaveEventItemsPurchased(eventItemIndex, _quantity);
                }

                // Converts heroName into a character row id by enum name; Enum.Parse throws if the
                // name matches no member. The reward's last argument is true when the player does
                // not own the character yet.
                Google2u.CharacterNameDB.rowIds _herochar = (Google2u.CharacterNameDB.rowIds)System.Enum.Parse(typeof(Google2u.CharacterNameDB.rowIds), heroName);
                _rewards.Add(new Reward(_herochar, _quantity, !CharacterDataManager.Instance.HasCharacter(_herochar.ToString())));
                RewardManager.Instance.InitializeAndSaveRewards(_rewards);
                RewardManager.Instance.ShowRewardMenu();
                RefreshCard();

                break;

            case PurchaseType.Loot:

                // Loot records only EventLimited counts; other limits store nothing here.
                if (purchaseLimit == PurchaseLimit.EventLimited) {
                    PlayerDataManager.Instance.SaveEventItemsPurchased(eventItemIndex, _quantity);
                }

                _rewards.Add(new Reward(loot, _quantity, !LootDataManager.Instance.HasLoot(loot)));
                RewardManager.Instance.InitializeAndSaveRewards(_rewards);
                RewardManager.Instance.ShowRewardMenu();
                RefreshCard();
                break;

            case PurchaseType.Chest:

                if (purchaseLimit == PurchaseLimit.EventLimited) {
                    PlayerDataManager.Instance.SaveEventItemsPurchased(eventItemIndex, _quantity);
                }

                // Chest contents are rolled from the rarity, the chest purchase is counted, and
                // the rewards are saved through the overload that takes the rarity.
                List<Reward> _chestRewards = RewardManager.Instance.GenerateChestReward(rarity);
                PlayerDataManager.Instance.SaveChestsPurchased();
                RewardManager.Instance.InitializeAndSaveRewards(_chestRewards, rarity, false);
                RewardManager.Instance.ShowRewardMenu();
                RefreshCard();
                break;

            case PurchaseType.Coin:

                if (purchaseLimit == PurchaseLimit.EventLimited) {
                    PlayerDataManager.Instance.SaveEventItemsPurchased(eventItemIndex, _quantity);
                }

                // Coins and crystals grant the pack amount (_consumableQuantity), not _quantity.
                _rewards.Add(new Reward(RewardType.COIN, _consumableQuantity)); // its 'consumable' not quanity b/c cant set inAppItemIndex greater than 1
                RewardManager.Instance.InitializeAndSaveRewards(_rewards);
                RewardManager.Instance.ShowRewardMenu();
                RefreshCard();
                break;

            case PurchaseType.Crystal:

                if (purchaseLimit == PurchaseLimit.EventLimited) {
                    PlayerDataManager.Instance.SaveEventItemsPurchased(eventItemIndex, _quantity);
                }

                _rewards.Add(new Reward(RewardType.CRYSTAL, _consumableQuantity));
                RewardManager.Instance.InitializeAndSaveRewards(_rewards);
                RewardManager.Instance.ShowRewardMenu();
                RefreshCard();
                break;
        }
    }


    public void ShowBusyScreen() {
        BusyScreen.Instance.Show();
    }


    /// <summary>
    /// Handles a store purchase reported for this card. Only a product whose id matches this
    /// object's IAPButton productId moves on to login verification and then validation; on a
    /// mismatch it only logs.
    /// </summary>
    public void OnIAPPurchaseComplete(Product product) {
        productToValidate = product;
        Debug.Log("Handling purchase from IAPButton");

        if (product.definition.id == GetComponent<IAPButton>().productId) {
            // call kt login to update purchasing signature for this session
            KTPlayManager.Instance.VerifyLogin(AccountVerified);
        }
        else {
            Debug.Log(string.Format("Product ID not matched on {0}. Product Definition: {1} - Button Product ID: {2}", name, product.definition.id, GetComponent<IAPButton>().productId));
        }
    }


    private void AccountVerified(bool result) {
        // Validation starts whatever the verification result is, using the product stored in
        // OnIAPPurchaseComplete.
        PurchaseValidator.Instance.ValidateProduct(productToValidate, GetComponent<IAPButton>().productId, OnValidateCallback);
    }


    public void OnIAPPurchaseFailed(Product product, PurchaseFailureReason reason) {

        // The busy screen is hidden before the cancel check, so it also disappears when the user
        // cancels.
        BusyScreen.Instance.Hide();

        // ignore these errors - it seems the PurchaseFailureReason is 
        // 'UserCancelled'. However, when the app is put into the background 
        // during purchasing, we see a UI error when we had already assumed the user canceled. 
        // We can end up with an error popup when it is possible to tap outside the popup to close it.
        if (reason.ToString().Contains("UserCancelled")) {
            return;
        }

        GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
            Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(), 
            reason.ToString(), null, null, PopUpColor.RED, ButtonOption.SINGLE, null), false);
    }


    /// <summary>
    /// After a valid purchase it refreshes the card, plays a sound, shows the delivery prompt,
    /// reports that the mailbox is filled and requests mail; the goods arrive through the mailbox
    /// rather than being granted here. Nothing happens here when validation fails.
    /// </summary>
    private void OnValidateCallback(bool isValid) { // And this is for Bundle Offers
        if(isValid) {
            BusyScreen.Instance.Hide();
            RefreshCard();
            AudioManager.Instance.Play("event:/UI/Doorbell");
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.Awesome).GetStringDataByIndex(GameManager.language),
                Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Delivery).GetStringDataByIndex(GameManager.language), 
                null, "Delivery", PopUpColor.VIOLET, ButtonOption.SINGLE, null), false);
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnMailboxFilled);
            MailboxManager.Instance.RequestMail();

            // A Promo offer is turned off on the server after a valid purchase.
            if (purchaseLimit == PurchaseLimit.Promo) {
                DisableSpecialOffer();
            }
        }
    }

    /// <summary>
    /// Calls the PlayFab CloudScript function "DisableSpecialOffer" with no arguments. On success
    /// it reloads the game config so the client picks up the server change; on failure it only logs
    /// a warning.
    /// </summary>
    private void DisableSpecialOffer() {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = "DisableSpecialOffer";
        PlayFab.PlayFabClientAPI.ExecuteCloudScript(request,
            (ExecuteCloudScriptResult obj) => {
                // Pull latest game config from the server.
                GameConfig.Instance.GetGameConfig();
                Debug.Log(obj.FunctionResult);
            },
            (PlayFabError obj) => {
                Debug.LogWarning("Could not disable promo");
            });
    }


    /// <summary>
    /// Static so that code without a card instance can use it: it hides the busy screen, shows the
    /// message in a red prompt and closes the purchase menu.
    /// </summary>
    public static void ShowErrorAndQuit(string message) {
        BusyScreen.Instance.Hide();
        GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
            Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language), message,
            null, null, PopUpColor.RED, ButtonOption.SINGLE, null), false);
        MenuEventManager.Instance.HideMenu("PurchaseMenu");
    }

    /// <summary>
    /// Price of the next item. Infinite uses entry 0, or 0 if the list is empty, and EventLimited
    /// uses entry 0 whatever the count. Other limits index by itemsPurchased: with costList [100,
    /// 200, 300], 1 bought gives 200 and 3 bought gives 0, which RefreshCard shows as "-".
    /// </summary>
    public int latestItemCost {
        get {
            int _itemCost = 0;
            switch (purchaseLimit) {
                case PurchaseLimit.Infinite:
                    if (costList.Count > 0) {
                        _itemCost = costList[0];
                    }
                    break;
                case PurchaseLimit.EventLimited:
                    _itemCost = costList[0];
                    break;
                default:
                    if (itemsPurchased < totalItems) {
                        _itemCost = costList[itemsPurchased];
                    }
                    else {
                        _itemCost = 0;
                    }
                    break;
            }

            return _itemCost;
        }
    }




    /// <summary>
    /// Fills the hero bar against a target of card counts. The target is the medal cost when the
    /// hero is maxed, the next level's requirement when unlocked, and the unlock requirement
    /// otherwise. Because _cost is a float the division is not integer division: 7 owned cards
    /// against 10 show "7/10" with a fill of 0.7, and 12 of 10 is clamped to 1.
    /// </summary>
    public void SetLevelProgress() {
        float _cost = 0f;
        if (CharacterDataManager.Instance.IsUnlocked(heroName)) {
            if (CharacterDataUtility.Instance.isMaxedProgress(heroName)) {
                // Just use the cost again. The character is maxed
                // but this just gets an even number to display
                _cost = GameSettings.cardsToMedalCost;
            }
            else {
                // Somewhere from level 1-4, and we can grab the
                // cost of the next level;
                _cost = CharacterDataUtility.Instance
                    .GetCardQuantityToLevel(CharacterDataManager.Instance.GetCharacterLevel(heroName) + 1);

            }
        }
        else {
            // Have not unlocked this hero yet, so get the cost to unlock
            _cost = CharacterDataUtility.Instance
                .GetCardQuantityToUnlock(heroName);
        }

        int _cards = CharacterDataManager.Instance.GetCharacterQuantity(heroName);
        levelBarLabel.text = string.Format("{0}/{1}", _cards, _cost);
        levelBarFill.fillAmount = Mathf.Clamp01(_cards / _cost);
    }
}
