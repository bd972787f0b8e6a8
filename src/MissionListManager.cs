/*
 * Builds one UI entry per mission in MissionManager's data list, keeps those entries refreshed,
 * and keeps them in sorted order on screen. The first enable creates the entries from a template
 * under contentRoot. Later enables only refresh the entries that already exist. Every enable ends
 * with a sort, and claiming rewards refreshes every entry through the PlayerActionTracker event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionListManager : MonoBehaviour
{
    [Header("Mission Data")]
    public Transform contentRoot;
    public GameObject entryTemplate;
    public Transform missionBar;
    public Transform missionHost;
    public Transform dragArea;

    private bool isInitialized = false;
    private static MissionListManager _instance;
    private List<MissionEntry> entries = new List<MissionEntry>();

    public static MissionListManager Instance { get { return _instance; } }
    /// <summary>
    /// The first instance becomes Instance; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        // The handler is added here and removed in both OnDisable and OnDestroy, so a disabled
        // list ignores actions.
        PlayerActionTracker.OnPlayerAction += HandlePlayerAction;

        // Entries are built only once, so enabling the list again does not duplicate them.
        if (!isInitialized)
        {
            isInitialized = true;
            PopulateMissionList();
        }
        else
        {
            RefreshAll();
        }

        SortList();
    }

    private void OnDisable()
    {
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
    }

    private void OnDestroy()
    {
        PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
    }
    private void HandlePlayerAction(PlayerAction action, params string[] param)
    {
        switch (action)
        {
            case PlayerAction.OnClaimRewards:
                RefreshAll();
                break;
        }
    }

    private void PopulateMissionList()
    {
        ClearList();
        RenderMissionList();
    }

    private void ClearList()
    {
        for (int i = 0; i < entries.Count; i++)
        {
            // Unity's null check skips entries whose objects were already destroyed.
            if (entries[i])
            {
                Destroy(entries[i].gameObject);
            }
        }
        entries = new List<MissionEntry>();
    }

    private void SortList()
    {
        print("Sorting mission");
        // This uses MissionEntry's default comparison.
        entries.Sort();

        for (int i = 0; i < entries.Count; i++)
        {
            // Moving each entry to the end in list order makes the hierarchy order match the
            // sorted list.
            entries[i].transform.SetAsLastSibling();
        }

        // Each call puts its transform at index 0, so dragArea ends up first, then missionHost,
        // then missionBar.
        missionBar.SetAsFirstSibling();
        missionHost.SetAsFirstSibling();
        dragArea.SetAsFirstSibling();
    }

    private void RenderMissionList()
    {
        for (int i = 0; i < MissionManager.Instance.missionDataList.list.Count; i++)
        {
            GameObject entry = Instantiate(entryTemplate, contentRoot);
            MissionEntry script = entry.GetComponent<MissionEntry>();
            script.RenderEntry(MissionManager.Instance.missionDataList.list[i]);
            entry.name = string.Format("MissionEntry{0}", i);
            entries.Add(script);
            // The entry is activated after it has been filled, so a template that is inactive
            // still gives visible entries.
            entry.SetActive(true);
        }
    }

    private void RefreshAll()
    {
        for (int i = 0; i < entries.Count; i++)
        {
            RefreshEntryInList(entries[i]);
        }
    }

    public void RefreshEntryInList(MissionEntry entryReference)
    {
        // The entry must already be in entries: IndexOf returns -1 otherwise, and the indexer then
        // throws.
        int entryIndex = entries.IndexOf(entryReference);

        entries[entryIndex].RefreshEntry();
    }
}
