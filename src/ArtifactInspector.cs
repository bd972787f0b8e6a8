/*
 * Shows the details panel for one artifact block and lets the player upgrade or equip that
 * artifact. Initialize is the entry point. It caches the next level's costs into the upgrade
 * fields, and canUpgrade, the requirement rows, the prompt text and UpgradeRoutine all read those
 * cached values, so Initialize must run before any of them. An accepted upgrade spends resources,
 * levels the artifact, refreshes the panels and then calls Initialize again for the new level.
 * Selecting equips the artifact and closes the menu.
 */
using Google2u;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactInspector : MonoBehaviour
{
    private static ArtifactInspector _instance;
    [SerializeField] Text nameLabel;
    [SerializeField] Text levelLabel;
    [SerializeField] Text powerLabel;
    [SerializeField] Text powerValueLabel;
    [SerializeField] Text extraLabel;
    [SerializeField] Image icon;
    [SerializeField] Text infoLabel;

    // reference to artifact block that was selected
    ArtifactBlock artifactBlock;

    #region Requirements
    public GameObject requirementGroup;
    public ArtifactRequirementRenderer medalsRequirementRenderer;
    public ArtifactRequirementRenderer hexcoinRequirementRenderer;
    public ArtifactRequirementRenderer loot0RequirementRenderer;
    public ArtifactRequirementRenderer loot1RequirementRenderer;
    public Button upgradeButton;
    public Tweener upgradeBounce;
    public Tweener upgradeFlash;
    public Button selectButton;
    public Text selectButtonLabel;
    #endregion

    #region Level Up Delta
    public LevelUpDeltaRenderer levelUpDeltaRenderer;
    public Color levelUpDeltaLabelColor;
    public Color levelUpDeltaSkrimColor;
    #endregion

    #region UPGRADE
    /// <summary>
    /// Costs and loot types for the next level, filled by PrecalculateRequirements; they keep these
    /// values until the next Initialize, even if the inventory changes meanwhile.
    /// </summary>
    int medalsCost;
    int coinsCost;
    Loot loot0;
    Loot loot1;
    int loot0Cost;
    int loot1Cost;
    #endregion

    #region INIT
    /// <summary>
    /// Set from Awake; null until an inspector has woken.
    /// </summary>
    public static ArtifactInspector Instance { get { return _instance; } }

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else if(_instance == this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Must be called with a block before upgrading or selecting, since the other members read
    /// artifactBlock and the cached costs.
    /// </summary>
    public void Initialize(ArtifactBlock _artifact)
    {
        artifactBlock = _artifact;

        // Costs are read first because canUpgrade, checked twice below, compares the inventory
        // against them.
        PrecalculateRequirements();

        levelLabel.text = artifactBlock.levelLabel.text;
        nameLabel.text = artifactBlock.nameLabel.text;
        infoLabel.text = artifactBlock.infoLabel.text;
        powerLabel.text = "ARTIFACT POWER";
        powerValueLabel.text = ArtifactDataManager.Instance.GetPowerValue(artifactBlock.artifactIndex).ToString();

        icon.sprite = artifactBlock.icon.sprite;

        // An equipped block, or the artifact with index 4, shows the localised Selected label with
        // the button disabled; any other block shows Select.
        if (artifactBlock.equipState.activeSelf || (_artifact.artifactIndex == 4))
        {
            selectButton.interactable = false;
            selectButtonLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.Selected).GetStringDataByIndex(GameManager.language).ToUpper();
        }
        else
        {
            selectButton.interactable = true;
            selectButtonLabel.text = UIDB.Instance.GetRow(UIDB.rowIds.Select).GetStringDataByIndex(GameManager.language).ToUpper();
        }

        if (canUpgrade)
        {
            // level works as the index of the next level's entry: with four power entries and
            // level 2, power[2] is the next value, and the delta is that value minus the current
            // power shown above.
            float nextLevelValue = ArtifactDataManager.Instance.artifactData.stats[artifactBlock.artifactIndex].power[artifactBlock.level];
            float currentValue = ArtifactDataManager.Instance.GetPowerValue(artifactBlock.artifactIndex);
            float delta = nextLevelValue - currentValue;

            levelUpDeltaRenderer.Initialize(delta);
            levelUpDeltaRenderer.gameObject.SetActive(true);
            // The pulse loop keeps running until StopAllCoroutines runs in the upgrade callback or
            // in HideArtifactInspectorManager.
            StartCoroutine(OscillateLevelUpDeltaVisibility());
        }
        else
        {
            levelUpDeltaRenderer.gameObject.SetActive(false);
        }

        // At max level, where level equals the power count, the cost rows are hidden; otherwise
        // each row compares its cost with the inventory.
        if (artifactBlock.level < ArtifactDataManager.Instance.artifactData.stats[artifactBlock.artifactIndex].power.Count)
        {
            requirementGroup.SetActive(true);
            medalsRequirementRenderer.InitializeRenderer(ArtifactRequirementType.MEDAL, medalsCost);
            hexcoinRequirementRenderer.InitializeRenderer(ArtifactRequirementType.HEXCOIN, coinsCost);
            loot0RequirementRenderer.InitializeRenderer(ArtifactRequirementType.LOOT, loot0Cost, loot0);
            loot1RequirementRenderer.InitializeRenderer(ArtifactRequirementType.LOOT, loot1Cost, loot1);
        }
        else
        {
            requirementGroup.SetActive(false);
        }

        upgradeButton.interactable = canUpgrade;

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewArtifactDetailsPage);
        MenuEventManager.Instance.ShowMenu("ArtifactInspectorMenu");
    }

    /// <summary>
    /// Reads the current level's medal, coin and two loot costs, plus the loot type for slot 0 and
    /// slot 1.
    /// </summary>
    private void PrecalculateRequirements()
    {
        medalsCost = ArtifactDataManager.Instance.GetMedalCost(artifactBlock.artifactIndex);
        coinsCost = ArtifactDataManager.Instance.GetHexCost(artifactBlock.artifactIndex);
        loot0Cost = ArtifactDataManager.Instance.GetLootCost(artifactBlock.artifactIndex, 0);
        loot1Cost = ArtifactDataManager.Instance.GetLootCost(artifactBlock.artifactIndex, 1);

        loot0 = ArtifactDataManager.Instance.GetLootRequired(artifactBlock.artifactIndex, 0);
        loot1 = ArtifactDataManager.Instance.GetLootRequired(artifactBlock.artifactIndex, 1);
    }
    #endregion

    /// <summary>
    /// True only while a next level exists and medals, gold and both loot slots each cover their
    /// cached cost.
    /// </summary>
    private bool canUpgrade
    {
        get
        {
            bool success = false;
            if(artifactBlock.level < ArtifactDataManager.Instance.artifactData.stats[artifactBlock.artifactIndex].power.Count)
            {
                if( LootDataManager.Instance.GetLootQuantity(Loot.Medal) >= medalsCost &&
                    PlayerDataManager.Instance.GetPlayerGold() >= coinsCost &&
                    LootDataManager.Instance.GetLootQuantity(loot0) >= loot0Cost &&
                    LootDataManager.Instance.GetLootQuantity(loot1) >= loot1Cost)
                {
                    success = true;
                }
            }
            return success;
        }
    }

    /// <summary>
    /// Sine of unscaled time swings the alpha between -1 and 1 every 2π/4 seconds, about 1.57
    /// seconds, regardless of Time.timeScale; the label and the skrim share one alpha each frame.
    /// </summary>
    private IEnumerator OscillateLevelUpDeltaVisibility()
    {
        while (true)
        {
            levelUpDeltaLabelColor.a = Mathf.Sin(Time.unscaledTime * 4f);
            levelUpDeltaSkrimColor.a = levelUpDeltaLabelColor.a;
            levelUpDeltaRenderer.UpdateRender(levelUpDeltaLabelColor, levelUpDeltaSkrimColor);
            yield return null;
        }
    }

    public void UpgradeArtifact()
    {
        // The localised template receives the artifact name as {0} and the medal cost as {1}.
        string s = string.Format(PromptsDB.Instance.GetRow(PromptsDB.rowIds.ArtifactUpgrade).GetStringDataByIndex(GameManager.language), nameLabel.text, medalsCost.ToString());
        GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(null, s, null, PopUpColor.VIOLET, artifactBlock.icon.sprite, ButtonOption.DOUBLE, (bool result) => 
        {
            if(result)
            {
                // Rechecked when the answer arrives, so resources are spent only if they still
                // cover the cached costs; the pulse is stopped first, and the later Initialize
                // restarts it if another level is affordable.
                if(canUpgrade)
                {
                    StopAllCoroutines();
                    StartCoroutine(UpgradeRoutine());
                }
            }
        }));
    }

    IEnumerator UpgradeRoutine()
    {
        // Costs are passed negated, as deltas to the saved totals; medals and coins are always
        // charged, loot only for slots holding a loot type.
        PlayerDataManager.Instance.SavePlayerGold(-1 * coinsCost);
        LootDataManager.Instance.SaveNewLootData(Loot.Medal, -1 * medalsCost);
        if(loot0 != Loot.None)
            LootDataManager.Instance.SaveNewLootData(loot0, -1 * loot0Cost);
        if(loot1 != Loot.None)
            LootDataManager.Instance.SaveNewLootData(loot1, -1 * loot1Cost);
        LootPanelManager.Instance.RefreshAllLoot();

        // Leveling comes after the spend and before the panel refresh, so the blocks redraw with
        // the new level.
        ArtifactDataManager.Instance.LevelUpAndSaveData(artifactBlock.artifactIndex);
        ArtifactPanelManager.Instance.RefreshPanel();

        PlayUpgradeFeedback();

        // Initialize wont happen until next frame due to Tween not being over. 
        yield return null;
        // Re-run with the same block so the labels, costs and buttons reflect the new level.
        Initialize(artifactBlock);
    }

    /// <summary>
    /// ContextMenu lets this run from the component's menu in the Unity editor, outside the upgrade
    /// flow.
    /// </summary>
    [ContextMenu("PlayUpgradeFeedback")]
    private void PlayUpgradeFeedback()
    {
        AudioManager.Instance.Play("event:/Stingers/TechUpgrade", 1.5f);
        upgradeBounce.DoTween();
        // The flash object is activated before its tween starts.
        upgradeFlash.gameObject.SetActive(true);
        upgradeFlash.DoTween();
        RippleEffect.Instance.EmitRipple(upgradeBounce.transform.position, DimensionSpace.World);
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnUpgradeTech);
    }

    [ContextMenu("PlayMaxLevelFeedback")]
    private void PlayMaxLevelFeedback()
    {
        AudioManager.Instance.Play("event:/Stingers/HeroLevelUp", 1.5f);
        MenuEventManager.Instance.ShowMenu("TechMaxLevelFeedback");
    }

    public void SelectArtifact()
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnSelectArtifact);
        // The selection is saved before the refresh so the blocks show the new equipped state.
        ArtifactDataManager.Instance.SetSelectionAndSaveData(artifactBlock.artifactIndex);
        ArtifactPanelManager.Instance.RefreshPanel();
        AudioManager.Instance.Play("event:/UI/EquipTech", 0f);

        GenericPromptManager.Instance.ShowGenericPromptMenu(
            new GenericPromptData(
                PromptsDB.Instance.GetRow(PromptsDB.rowIds.Awesome).GetStringDataByIndex(GameManager.language).ToUpper(),
                PromptsDB.Instance.GetRow(PromptsDB.rowIds.EquippedTech).GetStringDataByIndex(GameManager.language),
                artifactBlock.nameLabel.text,
                PopUpColor.TEAL,
                artifactBlock.icon.sprite,
                ButtonOption.SINGLE
                ));

        HideArtifactInspectorManager();
    }

    public void HideArtifactInspectorManager()
    {
        // Stops the level-up pulse so it no longer updates a hidden menu.
        StopAllCoroutines();
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewLootMenu);
        MenuEventManager.Instance.HideMenu("ArtifactInspectorMenu");
    }
}
