/*
 * Lets the player drag a copy of a hero card onto one of three team slots and writes the result
 * into the active party. Awake keeps one instance as the static singleton and builds the draggable
 * copy from originalCard. Initialize must then be called with the chosen card before any drag,
 * because it fills the copy's data and records the hero name that the assignment writes. During a
 * drag, OnDrag finds the nearest allowed slot within distanceThreshold and lights its glow.
 * OnEndDrag then either runs AssignCharacter for that slot or snaps the card back to origin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AssignmentCard : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    private static AssignmentCard _instance;
    public static AssignmentCard Instance {
        get { return _instance; }
    }

    /// <summary>
    /// Rest position. Initialize copies its anchoredPosition, and a missed drop or a finished
    /// assignment moves the card back to its world position.
    /// </summary>
    public RectTransform origin;
	public Camera eventCamera;
	public Vector3 offset;

	public HeroCard originalCard;

	private HeroCard inputCard;
    /// <summary>
    /// Hero name captured in Initialize; AssignCharacter writes this name into the party list.
    /// </summary>
    private string inputCardHeroName = string.Empty;

	private HeroCard assignmentCard;

	private HeroCard targetCard;
	/// <summary>
	/// Slot highlighted by the previous OnDrag call, kept so the hover sound plays only when the
	/// nearest slot changes.
	/// </summary>
	private HeroCard lastTargetCard;

	private RectTransform cardTransform;
	private float distance;
	/// <summary>
	/// A slot counts as a target only if the card is closer than this distance to it. With 100, a
	/// slot 80 away qualifies and one 120 away does not.
	/// </summary>
	public float distanceThreshold = 100f;

    /// <summary>
    /// One flag per team slot. Zero blocks dropping onto that slot, and any other value allows it.
    /// </summary>
    [SerializeField] int[] assignability = new int[] { 1, 1, 1 };

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        if (_instance != this)
        {
            Destroy(gameObject);
        }
        
        if (cardTransform == null)
        {
			cardTransform = GetComponent<RectTransform>();
		}

		// The copy is the card the player actually drags; it gets its size explicitly from its
		// LayoutElement's preferred width and height.
		GameObject newCard = Instantiate (originalCard.gameObject, this.transform);
		newCard.transform.SetParent (this.transform);
		assignmentCard = newCard.GetComponent<HeroCard> ();
		newCard.transform.position = this.transform.position;
		LayoutElement layoutElement = newCard.GetComponent<LayoutElement> ();
		newCard.GetComponent<RectTransform> ().sizeDelta = new Vector2 (layoutElement.preferredWidth, layoutElement.preferredHeight);
		newCard.SetActive (true);
	}

	public void Initialize(HeroCard _card) 
	{
		cardTransform.anchoredPosition = origin.anchoredPosition;

        inputCard = _card;
		inputCardHeroName = inputCard.characterData.name;

        assignmentCard.SetCharacterData(inputCard.characterData);

        // force lock or any other card values for assignment
        assignmentCard.SetOwnership(true);
        assignmentCard.SetCardDisplay(false);

        // All slots are open by default, so a caller that needs to restrict slots must call
        // SetAssignability after Initialize.
        SetAssignability(1, 1, 1);

	}

	public void SetAssignability(int slot0, int slot1, int slot2)
	{
		assignability[0] = slot0;
		assignability[1] = slot1;
		assignability[2] = slot2;
	}


	public void OnBeginDrag(PointerEventData eventData)
	{
		AudioManager.Instance.Play("event:/UI/PickUpCard");

		targetCard = null;

    }
    public void OnDrag(PointerEventData eventData)
    {

		transform.position = eventData.position;

		// Starts from a large sentinel so the first slot inside the threshold always wins, then
		// keeps the closest one. With threshold 100 and allowed slots at 90 and 40, the slot at 40
		// is picked.
		distance = 10000f;
		targetCard = null;

		for (int i = 0; i < 3; i++) 
		{
			// if this is a valid assignment position
			if (assignability [i] != 0) 
			{
				float newDist = Vector3.Distance (transform.position, HeroPanelManager.Instance.teamCardList [i].transform.position);
				// Every allowed slot loses its glow on each drag event, and only the chosen target
				// turns its glow back on below.
				HeroPanelManager.Instance.teamCardList [i].glow.SetActive (false);
				if (newDist < distanceThreshold) {
					if (newDist < distance) {

						distance = newDist;
						targetCard = HeroPanelManager.Instance.teamCardList [i];
					}
				}
			}
		}

		if (targetCard) 
		{
			if (lastTargetCard != targetCard) {
				AudioManager.Instance.Play ("event:/UI/HoverCard");
			}
			targetCard.glow.SetActive (true);
		}

		lastTargetCard = targetCard;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
		// Clears the glow on all three slots, including the glow left on by the last OnDrag.
		for (int i = 0; i < 3; i++) 
		{
			HeroPanelManager.Instance.teamCardList [i].glow.SetActive (false);
		}

		if (targetCard != null) 
		{
			StartCoroutine (AssignCharacter ());
		} 
		else 
		{
			AudioManager.Instance.Play ("event:/UI/DropCard");

			cardTransform.position = origin.position;
		}

    }

	/// <summary>
	/// Puts the dragged hero into the target slot of party0 and saves. If the dragged hero already
	/// sat in another slot, that slot receives the target's hero, so a drag between slots swaps the
	/// two. An EMPTYSLOT entry becomes EMPTYSLOT plus that slot's index. Example: {A, B,
	/// EMPTYSLOT2}, dragging A onto EMPTYSLOT2, gives {EMPTYSLOT0, B, A}.
	/// </summary>
	IEnumerator AssignCharacter()
	{
		AudioManager.Instance.Play("event:/UI/AssignCard");

		PartyData partyData = PartyDataManager.Instance.GetActivePartyData();

		string assignCharacter = inputCardHeroName;
		string targetCharacter = targetCard.characterData.name;

		// Looked up before the target slot is overwritten, so that write cannot change where the
		// duplicate is found; -1 means the hero was not in the party.
		int indexOfDuplicate = -1;



		if (partyData.party0.Contains(assignCharacter)) 
		{
			indexOfDuplicate = partyData.party0.IndexOf(assignCharacter);
		}

		partyData.party0[partyData.party0.IndexOf(targetCharacter)] = assignCharacter;

		
		if (indexOfDuplicate != -1) 
		{
			partyData.party0[indexOfDuplicate] = targetCharacter.StartsWith("EMPTYSLOT") ? "EMPTYSLOT" + indexOfDuplicate : targetCharacter;
		}

		PlayerActionTracker.Instance.ReportAction(PlayerAction.OnAssignedHero);
		PlayerActionTracker.Instance.ReportAction(PlayerAction.OnDismissAssignHeroPage);

		// The view action reported matches the panel's current mode; any other mode reports none.
		switch (HeroPanelManager.Instance.panelMode)
		{
		case HeroPanelMode.NORMAL:
			PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewPartyMenu);
			break;
		case HeroPanelMode.COMBAT_SETUP:
			PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewCombatSetup);
			break;
		case HeroPanelMode.EVENT_COMBAT_SETUP:
			PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewEventCombatSetup);
			break;
		}

		PartyDataManager.Instance.SaveNewParty (partyData);

		// Each yield pushes the steps after it to the next frame, so the refresh runs a frame
		// after the save and the card returns a frame after that.
		yield return null;

		HeroPanelManager.Instance.RefreshTeam(RefreshMode.ALL);
		HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);
		HeroPanelManager.Instance.ShowMainView ();

		yield return null;

		cardTransform.position = origin.position;

		StopAllCoroutines ();

	}
}
