/*
 * Builds one artifact block per entry in the artifact data, skipping index 0, under artifactRoot,
 * and re-initializes them on request. RefreshPanel relies on artifactBlockList keeping creation
 * order, so list position i maps to artifact index i + 1.
 */
using Google2u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactPanelManager : MonoBehaviour
{
    public GameObject artifactBlockTemplate;
    public RectTransform artifactRoot;
    private static ArtifactPanelManager _instance;
    public List<ArtifactBlock> artifactBlockList = new List<ArtifactBlock>();

    #region INIT
    public static ArtifactPanelManager Instance { get { return _instance; } }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance == this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Invoke looks the method up by name 0.3 seconds after Start, so renaming it breaks this
        // without a compile error.
        Invoke("InitializeArtifactPanelManager", 0.3f);
    }

    private void InitializeArtifactPanelManager()
    {
        for (int i = 1; i < ArtifactDataManager.Instance.artifactData.stats.Count; i++)
        {
            GameObject newArtifactBlock = Instantiate(artifactBlockTemplate, artifactRoot);
            artifactBlockList.Add(newArtifactBlock.GetComponent<ArtifactBlock>());
            newArtifactBlock.GetComponent<ArtifactBlock>().Initialize(i);

            // Only the sibling order changes; the list still holds this block in creation order.
            if(i == 4)
            {
                // Sorting order might not be good, but we need to fix the layout.
                newArtifactBlock.GetComponent<RectTransform>().SetAsFirstSibling();
            }
        }
        // Computes the layout for the new children now instead of at the end of the frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(artifactRoot);
    }

    public void RefreshPanel()
    {
        for(int i = 0; i < artifactBlockList.Count; ++i)
        {
            artifactBlockList[i].Initialize(i + 1);
        }
    }
    #endregion
}
