using UnityEngine;

/// <summary>
/// Shows the Pod Bank offer (artifact 4) until the player owns it.
/// </summary>
public class PodBankOfferManager : MonoBehaviour
{
    [SerializeField] private GameObject offerGroup;

    void Start()
    {
        RefreshSpecialOffer();
    }

    public void RefreshSpecialOffer()
    {
        offerGroup.SetActive(ArtifactDataManager.Instance.GetArtifactLevel(4) == 0);
    }
}
