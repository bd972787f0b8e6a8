using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party screen: the team's three cards and the hero collection, with the sort and tap
/// modes the cards read. The collection panel can be lent to the mission details screen.
/// </summary>
public class HeroPanelManager : MonoBehaviour
{
    private static HeroPanelManager _instance = null;
    public static HeroPanelManager Instance { get { return _instance; } }

    [Header("Modes")]
    public SortMode sortMode = SortMode.LEVEL;
    public InteractMode interactMode = InteractMode.EXAMINE;
    public HeroPanelMode panelMode = HeroPanelMode.NORMAL;

    [Header("Team")]
    public List<HeroCard> teamCardList = new List<HeroCard>();
    public GameObject teamRoot;
    public GameObject assignmentView;

    [Header("Collection")]
    public GameObject heroCardTemplate;
    public Transform collectionRoot;
    public Transform collectionPanel;

    private List<HeroCard> collectionCardList = new List<HeroCard>();
    private Transform homeParent;
    private SortMode homeSortMode;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
        homeParent = collectionPanel.parent;
    }

    void Start()
    {
        RefreshTeam(RefreshMode.ALL);
        RefreshCollection(RefreshMode.ALL);
    }

    public void RefreshTeam(RefreshMode mode)
    {
        List<string> party = PartyDataManager.Instance.GetActivePartyData().GetCurrentPartyList();
        for (int i = 0; i < teamCardList.Count; i++)
        {
            HeroCard card = teamCardList[i];
            card.SetCardListType(CardListType.Team);
            if (party[i].StartsWith("EMPTYSLOT"))
            {
                // A fresh Character, so SetNull does not rename the hero this card showed.
                card.characterData = new Character();
                card.SetNull(i);
            }
            else
            {
                card.SetCharacterData(CharacterDataManager.Instance.GetCharacter(party[i]));
                card.SetOwnership(true);
                card.SetCardDisplay(false);
                card.CheckBonus();
            }
        }
    }

    /// <summary>
    /// One card a hero of the roster, owned or not, each hero keeping its card; laid out in the
    /// order HeroCard.CompareTo gives under the current sortMode.
    /// </summary>
    public void RefreshCollection(RefreshMode mode)
    {
        List<string> roster = CharacterDataManager.Instance.GetRoster();
        for (int i = 0; i < roster.Count; i++)
        {
            if (i == collectionCardList.Count)
            {
                GameObject newCard = Instantiate(heroCardTemplate, collectionRoot);
                newCard.SetActive(true);
                collectionCardList.Add(newCard.GetComponent<HeroCard>());
            }
            HeroCard card = collectionCardList[i];
            card.gameObject.name = roster[i];
            card.SetCharacterData(CharacterDataManager.Instance.GetCharacter(roster[i]));
            card.SetOwnership(CharacterDataManager.Instance.IsUnlocked(roster[i]));
            card.SetCardListType(CardListType.Collection);
            card.SetCardDisplay(true);
            card.ToggleDisplayBasedOnSort();
            card.CheckBonus();
        }
        List<HeroCard> sortedCards = new List<HeroCard>(collectionCardList);
        sortedCards.Sort();
        for (int i = 0; i < sortedCards.Count; i++)
        {
            sortedCards[i].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// For the sort list: the index is a SortMode value.
    /// </summary>
    public void SetSortMode(int mode)
    {
        sortMode = (SortMode)mode;
        RefreshCollection(RefreshMode.ALL);
    }

    /// <summary>
    /// The team's remove button: a tap on a team card then removes that hero.
    /// </summary>
    public void ToggleRemoveMode()
    {
        interactMode = interactMode == InteractMode.REMOVE ? InteractMode.EXAMINE : InteractMode.REMOVE;
    }

    public void ShowMainView()
    {
        interactMode = InteractMode.EXAMINE;
        assignmentView.SetActive(false);
    }

    public void ShowMainTeamAssignmentMenu(HeroCard card)
    {
        assignmentView.SetActive(true);
        AssignmentCard.Instance.Initialize(card);
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewHeroAssignPage);
    }

    /// <summary>
    /// Lends the collection to another screen (the mission details) with its own sort and tap
    /// modes; ResetParent brings it back.
    /// </summary>
    public IEnumerator ReparentMenuRoutine(Transform newParent, SortMode _sortMode, InteractMode _interactMode, bool showTeam)
    {
        if (collectionPanel.parent == homeParent)
        {
            homeSortMode = sortMode;
        }
        sortMode = _sortMode;
        interactMode = _interactMode;
        teamRoot.SetActive(showTeam);
        collectionPanel.SetParent(newParent);
        // The new parent's layout settles a frame before the cards are laid out.
        yield return null;
        RefreshCollection(RefreshMode.ALL);
    }

    public void ResetParent()
    {
        if (collectionPanel.parent != homeParent)
        {
            sortMode = homeSortMode;
        }
        interactMode = InteractMode.EXAMINE;
        teamRoot.SetActive(true);
        collectionPanel.SetParent(homeParent);
        RefreshCollection(RefreshMode.ALL);
    }
}
