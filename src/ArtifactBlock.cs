/*
 * Fills one artifact's list entry from ArtifactDataManager's stats and saved level, using
 * localized text rows, and hands itself to ArtifactInspector when pressed. Initialize must run
 * first, since the inspector receives this block with its artifactIndex and level.
 */
using Google2u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One artifact in the artifact list; a press opens it in the inspector.
/// </summary>
public class ArtifactBlock : MonoBehaviour
{
    [Header("References")]
    public Image icon;
    public Text nameLabel;
    public Text levelLabel;
    public Text infoLabel;
    public GameObject equipState;

    [HideInInspector]
    public int artifactIndex;
    [HideInInspector]
    public int level;

    public void Initialize(int index)
    {
        artifactIndex = index;
        level = ArtifactDataManager.Instance.GetArtifactLevel(index);
        ArtifactStats stats = ArtifactDataManager.Instance.artifactData.stats[index];

        nameLabel.text = ArtifactDB.Instance.GetRow(stats.artifactName).GetStringDataByIndex(GameManager.language);
        // The info text's {0} gets the current power value, for example 10 for the PlasmaLens at
        // level 2.
        infoLabel.text = string.Format(ArtifactInfoDB.Instance.GetRow(stats.artifactInfo).GetStringDataByIndex(GameManager.language), ArtifactDataManager.Instance.GetPowerValue(index));
        levelLabel.text = string.Format("{0} {1}", UIDB.Instance.GetRow(UIDB.rowIds.Level).GetStringDataByIndex(GameManager.language).ToUpper(), level);
        // The sprite is loaded by the artifact's enum name under Artifacts/.
        icon.sprite = Resources.Load<Sprite>("Artifacts/" + stats.artifactName);
        // The pod bank (4) works whenever it is unlocked; the others only while selected.
        equipState.SetActive(level > 0 && (index == 4 || ArtifactDataManager.Instance.GetSelectedArtifact() == index));
    }

    public void Inspect()
    {
        AudioManager.Instance.Play("event:/UI/Confirm");
        ArtifactInspector.Instance.Initialize(this);
    }
}
