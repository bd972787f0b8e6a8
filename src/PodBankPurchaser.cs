/*
 * Handles the Pod Bank store purchase with the same flow: busy screen, a product ID check or a
 * duplicate-transaction retry, validation, then unlocking on a true result. Unlocking sets
 * artifact 4, refreshes the offer and the artifact panel, records analytics and shows a
 * confirmation prompt with this item's sprite.
 */
using Google2u;
using UnityEngine;
using UnityEngine.UI;

public class PodBankPurchaser : MonoBehaviour
{
    public Image itemImage;
    public PodBankOfferManager podBankOfferManager;

    public UnityEngine.Purchasing.IAPButton iapButton;

    public void ShowBusyScreen()
    {
        BusyScreen.Instance.Show();
    }

    public void OnPurchaseSuccess(UnityEngine.Purchasing.Product product)
    {

        // A product that doesn't match this button's ID is only logged, and nothing is granted.
        if (product.definition.id == iapButton.productId)
        {
            PurchaseValidator.Instance.ValidateProduct(product, iapButton.productId, OnValidateCallback);
        }
        else
        {
            Debug.Log(string.Format("Product ID not matched on {0}. Product Definition: {1} - Button Product ID: {2}", name, product.definition.id, iapButton.productId));
        }
    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason reason)
    {
        BusyScreen.Instance.Hide();

        // A duplicate transaction still goes to validation, so an earlier payment can be granted;
        // other failures show the reason.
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
        // Unlocks artifact 4 only while its level is 0, so a repeated grant leaves an existing
        // level untouched.
        if (ArtifactDataManager.Instance.GetArtifactLevel(4) == 0)
            ArtifactDataManager.Instance.UnlockAndSaveData(4);
        podBankOfferManager.RefreshSpecialOffer();

        ArtifactPanelManager.Instance.RefreshPanel();

        AnalyticsManager.Instance.UpdateStatistics("PurchasedPodBank", 1);

        BusyScreen.Instance.Hide();
        GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(PromptsDB.Instance.GetRow(PromptsDB.rowIds.Awesome).GetStringDataByIndex(GameManager.language), "Mr.Stemo's Pod Bank unlocked!", icon: PopUpColor.PINK, sprite: itemImage.sprite));
    }
}
