/*
 * Shows a purchasable bundle's localized title and reward list, and grants the bundle once a store
 * purchase passes validation. The store button calls ShowBusyScreen, then OnPurchaseSuccess or
 * OnPurchaseFailed; both hand the product to PurchaseValidator with OnValidateCallback, and only a
 * true result runs UnlockItem. GetContents supplies the rewards both for the displayed text and
 * for the grant.
 */
using Google2u;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BundlePurchaser : MonoBehaviour
{
    /// <summary>
    /// Selects which GameSettings reward list GetContents returns.
    /// </summary>
    public Bundle bundle;
    public Text titleLabel;
    public Text contentLabel;

    public UnityEngine.Purchasing.IAPButton iapButton;

    /// <summary>
    /// Localizes the title, and its enum name becomes the analytics statistic key, so the default
    /// gives the key "ZiggeeBundle".
    /// </summary>
    public UIDB.rowIds bundleTranslation = UIDB.rowIds.ZiggeeBundle;

    public enum Bundle
    {
        Ziggee,
        Vicky
    }

    void OnEnable()
    {
        titleLabel.text = UIDB.Instance.GetRow(bundleTranslation).GetStringDataByIndex(GameManager.language);

        List<Reward> contents = GetContents();
        string contentText = string.Empty;
        // Builds one "+quantity name" line per reward, with newlines only between lines; 500 coins
        // then one hero gives "+500 <coins text>", a newline, then "+1 <hero name>". Other reward
        // types keep an empty name and produce "+N ".
        for (int i = 0; i < contents.Count; i++)
        {
            string s = string.Empty;
            if (contents[i].rewardType == RewardType.COIN)
            {
                s = UIDB.Instance.GetRow(UIDB.rowIds.HexCoins).GetStringDataByIndex(GameManager.language);
            }
            else if (contents[i].rewardType == RewardType.CRYSTAL)
            {
                s = UIDB.Instance.GetRow(UIDB.rowIds.HexCrystals).GetStringDataByIndex(GameManager.language);
            }
            else if (contents[i].rewardType == RewardType.HERO)
            {
                s = CharacterNameDB.Instance.GetRow(contents[i].heroName).GetStringDataByIndex(GameManager.language);
            }

            contentText += String.Format("+{0} {1}", contents[i].quantity, s);
            if (i != (contents.Count - 1)) contentText += Environment.NewLine;
        }
        // quantity + content
        contentLabel.text = contentText;
    }

    public void ShowBusyScreen()
    {
        BusyScreen.Instance.Show();
    }

    public void OnPurchaseSuccess(UnityEngine.Purchasing.Product product)
    {

        // Validation only starts when the purchased product matches this button's product ID; a
        // mismatch is logged and nothing is granted.
        if (product.definition.id == iapButton.productId)
        {
            PurchaseValidator.Instance.ValidateProduct(product, iapButton.productId, OnValidateCallback);
        }
        else
        {
            Debug.Log(String.Format("Product ID not matched on {0}. Product Definition: {1} - Button Product ID: {2}", name, product.definition.id, iapButton.productId));
        }
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason reason)
    {
        BusyScreen.Instance.Hide();

        // A duplicate transaction still goes through validation, so the bundle can be granted for
        // it; any other reason shows an error prompt carrying the reason's name.
        if (reason.ToString() == "DuplicateTransaction")
        {
            PurchaseValidator.Instance.ValidateProduct(product, iapButton.productId, OnValidateCallback);
        }
        else
        {
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language).ToUpper(), reason.ToString()));
        }
    }

    void OnValidateCallback(bool isValid)
    {
        if (isValid)
        {
            UnlockItem();
        }
    }

    void UnlockItem()
    {
        // Starts the cloud script call without waiting for it, so the rewards below are granted
        // whatever that call returns.
        DisableSpecialOffer();

        string key = bundleTranslation.ToString();

        RewardManager.Instance.InitializeAndSaveRewards(GetContents(), Rarity.LEGENDARY);
        RewardManager.Instance.ShowRewardMenu();
        
        AnalyticsManager.Instance.UpdateStatistics(key, 1);
        BusyScreen.Instance.Hide();
    }

    private void DisableSpecialOffer()
    {
        var request = new ExecuteCloudScriptRequest();
        request.FunctionName = "DisableSpecialOffer";
        PlayFabClientAPI.ExecuteCloudScript(request, (obj) =>
        {
            GameConfig.Instance.GetGameConfig();
            Debug.Log(obj.FunctionResult);
        }, (obj) =>
        {
            Debug.LogWarning("Could not disable promo");
        });
    }

    /// <summary>
    /// Maps the bundle choice to its reward list; a value matching neither case returns the new
    /// empty list.
    /// </summary>
    List<Reward> GetContents()
    {
        List<Reward> temp = new List<Reward>();

        switch (bundle)
        {
            case Bundle.Ziggee:
                temp = GameSettings.ziggeeBundle;
                break;
            case Bundle.Vicky:
                temp = GameSettings.vickyBundle;
                break;
        }

        return temp;
    }
}
