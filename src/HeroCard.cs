/*
 * Draws one hero card in the hero panels and handles taps on it. It fills the card's art, labels,
 * stars and progress bar from a Character record. A tap leads to examining, unlocking, mission
 * assignment or removal from the active party, depending on the panel manager's interact mode. The
 * usual order is SetCharacterData (or SetNull for an empty slot), then SetOwnership, then
 * SetCardDisplay: display reads both characterData and the owned flag, and TryUnlock reads the
 * fill amount that display leaves on the bar. Cards talk through the shared player action event so
 * that only one options panel stays open, and sorting compares cards by the panel manager's
 * current sort mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.SceneManagement;
using Google2u;

public class HeroCard : MonoBehaviour , System.IComparable<HeroCard> {

	/// <summary>
	/// Root of the filled card; SetNull hides it and SetCharacterData shows it, with nullRoot
	/// toggled the opposite way.
	/// </summary>
	public GameObject mainRoot;
	public GameObject nullRoot;
	public SpriteAtlas heroPageAtlas;
	public Image cardImage;
	public Material grayscaleMat;//material used for unowned collection cards
	public Text quantityLabel;
	public Text levelLabel; 
	public Image barImage;
	public Image levelProgressFill;
	public Text levelProgressLabel;
	public GameObject levelProgressBar;
	/// <summary>
	/// Star outlines shown up to the maximum rank; activeStars are the filled stars up to the
	/// current rank. SetRank indexes both by the same position, so stars must be at least as long
	/// as activeStars.
	/// </summary>
	public GameObject[] stars;
	public GameObject[] activeStars;
	public GameObject[] rarityCards;
	public GameObject[] colors;
	public GameObject glow;
	public GameObject expeditionStats;
	public Text[] expeditionStatsLabel;
	/// <summary>
	/// Indexed by the integer value of HeroStatus, so each entry's position must match that enum's
	/// order.
	/// </summary>
	public GameObject[] statusLabels;
	public Mask cardMask;
	public GameObject dim;
	public GameObject selectedIcon;
	public Color unownedColor;		//set when collection card is unowned
	public MenuButton menuButton;

	public Image bonusEffect;
	public GameObject levelUpArrowFlash;		//up arrow on card that indicates a level up is available
	public GameObject levelUpArrowPanel;
	public Image arrowIcon;
	public Image arrowFlashIcon;
	public Sprite arrowSprite;
	public Sprite medalSprite;
	public GameObject levelUpBarFlash;			//frame on the level progress bar that fades in/out
	public GameObject unlockButton;
	public GameObject unlockButtonFlash;
	public GameObject teaserPanel;

	public GameObject optionsPanel;
	public Button statButton;
	public GameObject assignButton;

	public CardListType cardListType;

	[HideInInspector]
	public HeroStatus heroStatus;
	/// <summary>
	/// Written only through SetOwnership and read by nearly every display, sort and tap path, so it
	/// must be set before SetCardDisplay.
	/// </summary>
	private bool owned;

	public Character characterData;		//this character's entire data set
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps inactive cards from reacting to
	/// options-panel actions.
	/// </summary>
	void OnEnable(){

		PlayerActionTracker.OnPlayerAction += HandlePlayerAction;
	}
	
	void OnDisable(){

		PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
	}

	/// <summary>
	/// A toggle action carries the tapped card's GameObject name in param[0], so the tapped card
	/// opens its options and every other card closes its own; this relies on card objects having
	/// distinct names. Any other action except viewing the party menu closes an open options panel.
	/// </summary>
	private void HandlePlayerAction(PlayerAction action, string[] param){

		if(action == PlayerAction.OnToggleHeroOptions){

			if(optionsPanel != null){
				if(param[0] == gameObject.name){
					ShowHeroOptions();				
				}else{
					HideHeroOptions();
				}
			}
		}else if(optionsPanel != null && action != PlayerAction.OnViewPartyMenu && optionsPanel.activeInHierarchy){
			HideHeroOptions();
		}
	}

	/// <summary>
	/// Turns the card into a placeholder. The name "EMPTYSLOT" plus the slot index, such as
	/// "EMPTYSLOT1", is the marker that RemoveCard, ExamineCard and HideHeroOptions check later.
	/// </summary>
	public void SetNull (int index) {
		
		if (mainRoot != null) {
			mainRoot.SetActive (false);
		}

		if (nullRoot != null) {
			nullRoot.SetActive (true);
		}

		characterData.name = string.Format("EMPTYSLOT{0}", index);
		characterData.colorType = ColorType.None;
		characterData.race = Google2u.RaceDB.rowIds.Block;

		if (levelUpArrowFlash)
		{
			levelUpArrowFlash.SetActive(false);
		}

		if(levelUpArrowPanel){
			levelUpArrowPanel.SetActive(false);
		}

		if (unlockButton) {
			unlockButton.SetActive(false);
		}
	}

	/// <summary>
	/// Display name, title and race are copied onto the record here so that later prompts such as
	/// TryUnlock can read displayName directly.
	/// </summary>
	public void SetCharacterData(Character _characterData){

		if(mainRoot != null){
			mainRoot.SetActive(true);
		}

		if(nullRoot != null){
			nullRoot.SetActive(false);
		}

		characterData = _characterData;
		characterData.displayName = characterData.GetEntityDisplayName(EntityType.PUFF);
		characterData.displayTitle = characterData.GetEntityTitle();
		characterData.displayRace = characterData.GetEntityRace();
	}

	/// <summary>
	/// Only the unowned case calls SetDim here; SetCardDisplay calls it again at its end.
	/// </summary>
	public void SetOwnership(bool _owned){
		owned = _owned;
		if(!owned){
			SetDim();
		}
	}

	public void SetCardListType(CardListType t){
		cardListType = t;		
	}

	/// <summary>
	/// Rebuilds every visual on the card from characterData and owned; when _showStatus is true it
	/// also works out whether the hero is in the team, on a mission or free.
	/// </summary>
	public void SetCardDisplay(bool _showStatus){

		cardImage.sprite = characterData.GetCard();

		// The bonus overlay reuses the card art so that it lines up with the card.
		if(bonusEffect){
			bonusEffect.sprite = cardImage.sprite;
		}
		
		//change image color and material depending if its owned
		if(owned){
			cardImage.color = Color.white;
			cardImage.material = cardImage.defaultMaterial;
		}else{
			cardImage.color = unownedColor;
			cardImage.material = grayscaleMat;
		}
		
		if(quantityLabel){
			if(owned){
				quantityLabel.text = characterData.quantity.ToString();
			}else{
				quantityLabel.text = "0";
			}
		}
		
		if(levelLabel){
			if(owned){
				levelLabel.text = GetLevelLabel(false);
			}else{
				levelLabel.text = characterData.GetEntityDisplayName(EntityType.PUFF);
			}
		}

		if (colors.Length > 0){
			for (int i = 0; i < colors.Length; i++){
				colors [i].SetActive (false);
			}
			// The color index is the enum value minus one, so a color type of 2 turns on
			// colors[1].
			colors [(int)characterData.colorType - 1].SetActive (true);
		}
		
		// Owned cards fill toward the next level, or toward a medal claim once progress is maxed.
		// Unowned cards fill toward unlocking and use the unlock bar sprite.
		if(owned && levelProgressFill != null){

			if(!characterData.isMaxedProgress){
				levelProgressFill.fillAmount = GetLevelProgressFillAmount();
				barImage.sprite = heroPageAtlas.GetSprite("LevelBar");
			}else{
				levelProgressFill.fillAmount = GetMedalClaimProgressFillAmount();
				barImage.sprite = heroPageAtlas.GetSprite("LevelBar");
			}

			// A full bar turns on the flashing arrow and bar frame; the icon is a medal when maxed
			// and an arrow otherwise.
			if(levelProgressFill.fillAmount >= 1f){
				if(levelUpArrowFlash)
				{
					levelUpArrowFlash.SetActive(true);
				}
				if(levelUpBarFlash){
					levelUpBarFlash.SetActive(true);
				}

				if(characterData.isMaxedProgress){
					arrowIcon.sprite = medalSprite;
					arrowFlashIcon.sprite = medalSprite;
				}else{
					
					arrowIcon.sprite = arrowSprite;
					arrowFlashIcon.sprite = arrowSprite;
				}

			}else{
				if(levelUpArrowFlash)
				{
					levelUpArrowFlash.SetActive(false);
				}
				if(levelUpBarFlash){
					levelUpBarFlash.SetActive(false);
				}
			}		

			unlockButtonFlash.SetActive(false);	

		}else if(!owned && levelProgressFill != null){
						
			levelProgressFill.fillAmount = GetUnlockProgressFillAmount();
			if(levelProgressFill.fillAmount >= 1f){
				levelUpBarFlash.SetActive(true);
				unlockButtonFlash.SetActive(true);
			}else{
				levelUpBarFlash.SetActive(false);
				unlockButtonFlash.SetActive(false);
			}
			barImage.sprite = heroPageAtlas.GetSprite("UnlockBar");
			levelUpArrowFlash.SetActive(false);
		}

		// Shows held versus needed cards, for example 12 held and 20 needed gives "12/20". The
		// needed count is the medal cost when maxed, the next level's cost when owned, or the
		// unlock cost when unowned.
		if(levelProgressLabel){
			int nextLevelQuantity = 0;
			if(owned){
				if(characterData.isMaxedProgress){
					nextLevelQuantity = GameSettings.cardsToMedalCost;
				}else{
					nextLevelQuantity = CharacterDataUtility.Instance.GetCardQuantityToLevel(characterData.level + 1);
				}
			}else{
				nextLevelQuantity = CharacterDataUtility.Instance.GetCardQuantityToUnlock(characterData.name);
			}
		 	levelProgressLabel.text = string.Format("{0}/{1}", characterData.quantity, nextLevelQuantity);
		}

		// Set color and lock
		if(CharacterDataUtility.Instance.isReleased(characterData.name)){
			if(unlockButton){
				unlockButton.SetActive(!owned);	
			}
			if(teaserPanel){
				teaserPanel.SetActive(false);
			}
		}
		else
		{
			if(unlockButton){
				unlockButton.SetActive(false);	
			}
			if(teaserPanel){
				teaserPanel.SetActive(true);
			}
		}

		SetRank(activeStars, stars);

		if(rarityCards.Length > 0){
			for (int i = 0; i < rarityCards.Length; i++){
				rarityCards[i].SetActive (false);
				
			}
			// Rarity is used directly as a zero-based index into rarityCards.
			rarityCards[characterData.rarity].SetActive (true);
		}
		
		// Expects four labels in the order combat, intel, support, medic, each given a rating text
		// for that skill level.
		if(expeditionStatsLabel.Length > 0){
			expeditionStatsLabel[0].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(characterData.combat);
			expeditionStatsLabel[1].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(characterData.intel);
			expeditionStatsLabel[2].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(characterData.support);
			expeditionStatsLabel[3].text = CharacterDataUtility.Instance.GetRatingOfSkillLevel(characterData.medic);

		}

		// All status labels are cleared first so that at most one is shown again below.
		for(int i = 0;i < statusLabels.Length; i++){
			if(statusLabels[i] != null){
				statusLabels[i].SetActive(false);
			}
		}

		if(cardMask){
			cardMask.enabled = _showStatus;
		}

		if(_showStatus){
			
			List<string> team = PartyDataManager.Instance.GetActivePartyData().GetCurrentPartyList(); 
			List<ActiveMissionHeroData> heroesInMissions = PartyDataManager.Instance.GetActivePartyData().heroesInMissionsList;
			heroStatus = HeroStatus.FREE;
			
			// Team membership wins over missions; the mission list is only searched when the hero
			// is not in the current party.
			if(team.Contains(characterData.name)){
				
				heroStatus = HeroStatus.TEAM;
				
			}else{
				for(int i = 0;i<heroesInMissions.Count;i++){
					if(heroesInMissions[i].name == characterData.name){
						
						heroStatus = HeroStatus.MISSION;
						
					}
				}
			}
			
			int index = (int)heroStatus;
			if(statusLabels[index] != null){
				statusLabels[index].SetActive(true);
			}
		}

		SetDim();
	}

	/// <summary>
	/// With the cap, the maximum level is 20 plus 20 per rank: rank 2 and level 7 give the
	/// localized level word, uppercased, followed by " 7/60". Unowned cards get "-".
	/// </summary>
	public string GetLevelLabel(bool withCap){

		if(owned){
			if(withCap){
				return string.Format(Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Level).GetStringDataByIndex(PlayerPrefs.GetInt("Language")).ToUpper() + " " + characterData.level.ToString() + "/{0}", 20 + characterData.GetRank() * 20);				
			}else{
				return Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Level).GetStringDataByIndex(PlayerPrefs.GetInt("Language")).ToUpper() + " " + characterData.level.ToString();
			}
		}else{
			return "-";
		}
	}

	/// <summary>
	/// The divisor is a float, so the ratio keeps its fraction: 15 of 20 cards gives 0.75, and 30
	/// of 20 gives 1.5, which is clamped to 1. A zero requirement returns 0 instead of dividing.
	/// </summary>
	public float GetLevelProgressFillAmount(){
		//return amount from 0-1 depending on how many cards its acquired necessary for level up
		if(owned){
			float nextLevelQuantity = CharacterDataUtility.Instance.GetCardQuantityToLevel(characterData.level + 1);
			if(nextLevelQuantity == 0){
				return 0;
			}else{
				return Mathf.Clamp01(characterData.quantity/nextLevelQuantity);
			}
		}else{
			return 0;
		}
	}

	/// <summary>
	/// Same ratio as the level fill, but measured against the fixed medal cost from GameSettings.
	/// </summary>
	public float GetMedalClaimProgressFillAmount(){
		//return amount from 0-1 depending on how many cards its acquired necessary for a medal claim
		if(owned){
			float medalClaimQuantity = GameSettings.cardsToMedalCost;
			if(medalClaimQuantity == 0){
				return 0;
			}else{
				return Mathf.Clamp01(characterData.quantity/medalClaimQuantity);
			}
		}else{
			return 0;
		}
	}

	/// <summary>
	/// Works for owned and unowned cards alike; a full bar here is what lets TryUnlock succeed.
	/// </summary>
	public float GetUnlockProgressFillAmount(){
		//return amount from 0-1 depending on how many cards its acquired necessary for unlock
		float unlockQuantity = CharacterDataUtility.Instance.GetCardQuantityToUnlock(characterData.name);
		if(unlockQuantity == 0){
			return 0;
		}else{
			return Mathf.Clamp01(characterData.quantity/unlockQuantity);
		}
	}

	/// <summary>
	/// Position i is lit when i is at most the rank, so rank 0 lights one star and rank 2 lights
	/// three. Outlines follow the maximum rank the same way. For unowned cards only the outlines
	/// are hidden, and the filled stars keep their previous state.
	/// </summary>
	public void SetRank(GameObject[] _activeStars, GameObject[] _stars){

		if(_activeStars.Length > 0){
			//determine how many stars to display based on card progress

			int maxRank = characterData.GetMaxRank();

			for(int i = 0; i < _activeStars.Length; i++){

				if(owned){

					if(i <= characterData.GetRank()){
						_activeStars[i].SetActive(true);
					}else{
						_activeStars[i].SetActive(false);
					}

					if(i <= maxRank){
						_stars[i].SetActive(true);
					}else{
						_stars[i].SetActive(false);
					}

				}else{
					_stars[i].SetActive(false);
				}
			}							
		}
	}

	//Comparator function used for comparing two hero cards for sorting
	public int CompareTo (HeroCard other) { 
		
		// A negative result places this card first, so a null other card sorts after this one.
		if (other == null) {
			return -1;
		}

		// Outside quantity sorting, an unowned card always goes after an owned one.
		if( HeroPanelManager.Instance.sortMode != SortMode.QUANTITY && !this.owned && other.owned){
			return 1;
		}

		// Most modes put higher values first. A higher value on an unowned other card does not
		// move it ahead, and ties fall back to owned before unowned. Quantity ignores ownership
		// for the value check, rarity puts lower rarity first, and unlisted modes compare equal.
		switch(HeroPanelManager.Instance.sortMode){

			default:
				return 0;

			case SortMode.LEVEL:

				if(other.characterData.level > this.characterData.level && other.owned){
					return 1;
				}else if(other.characterData.level < this.characterData.level){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};

			case SortMode.RANK:
				if(other.characterData.GetRank() > this.characterData.GetRank() && other.owned){
					return 1;
				}else if(other.characterData.GetRank() < this.characterData.GetRank()){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};				

			case SortMode.POWER:

				if(other.characterData.power > this.characterData.power && other.owned){
					return 1;
				}else if(other.characterData.power < this.characterData.power){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};

			case SortMode.HP:

				if(other.characterData.hp > this.characterData.hp && other.owned){
					return 1;
				}else if(other.characterData.hp < this.characterData.hp){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};
			case SortMode.COLOR:	

				if((int)other.characterData.colorType > (int)this.characterData.colorType && other.owned){
					return 1;
				}else if((int)other.characterData.colorType < (int)this.characterData.colorType){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};		
			case SortMode.COMBAT:	
				
				if(other.characterData.combat > this.characterData.combat && other.owned){
					return 1;
				}else if(other.characterData.combat < this.characterData.combat){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};		
			case SortMode.INTEL:	
				
				if(other.characterData.intel > this.characterData.intel && other.owned){
					return 1;
				}else if(other.characterData.intel < this.characterData.intel){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};		
			case SortMode.SUPPORT:	
				
				if(other.characterData.support > this.characterData.support && other.owned){
					return 1;
				}else if(other.characterData.support < this.characterData.support){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};
			case SortMode.MEDIC:	

				if(other.characterData.medic > this.characterData.medic && other.owned){
					return 1;
				}else if(other.characterData.medic < this.characterData.medic){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};	
			case SortMode.QUANTITY:	

				if(other.characterData.quantity > this.characterData.quantity){
					return 1;
				}else if(other.characterData.quantity < this.characterData.quantity){
					return -1;
				}else{
					if(this.owned && !other.owned){
						return -1;
					}
					return 0;
				};	

			// Rarity is the one mode with reversed signs, so a rarity of 0 sorts before 2.
			case SortMode.RARITY:	
				
				if(other.characterData.rarity > this.characterData.rarity){
					return -1;
				}else if(other.characterData.rarity < this.characterData.rarity){
					return 1;
				}else{
					return 0;
				};		

		}
	}

	/// <summary>
	/// The four skill sort modes swap the level label, level bar and arrow panel for the expedition
	/// skill ratings.
	/// </summary>
	public void ToggleDisplayBasedOnSort(){

		bool showLevelView = true;

		if(HeroPanelManager.Instance.sortMode == SortMode.COMBAT 
		|| HeroPanelManager.Instance.sortMode == SortMode.INTEL 
		|| HeroPanelManager.Instance.sortMode == SortMode.SUPPORT 
		|| HeroPanelManager.Instance.sortMode == SortMode.MEDIC){

			showLevelView = false;
		}

		expeditionStats.SetActive(!showLevelView);
		levelUpArrowPanel.SetActive(showLevelView);
		levelLabel.gameObject.SetActive(showLevelView);
		levelProgressBar.SetActive(showLevelView);
		
		SetDim();
	}

	/// <summary>
	/// Outside the "Menu" scene this does nothing. In examine mode it clears the dim. In mission
	/// assignment it dims heroes that are in the team or on a mission, but it never clears the dim
	/// in that mode.
	/// </summary>
	private void SetDim(){

		if(SceneManager.GetActiveScene().name == "Menu"){

			if(HeroPanelManager.Instance.interactMode == InteractMode.EXAMINE){
				
				if(dim){
					dim.SetActive(false);
				}

			}else if(HeroPanelManager.Instance.interactMode == InteractMode.ASSIGN_MISSION){
				
				if(heroStatus != HeroStatus.FREE){
					if(dim){
						dim.SetActive(true);	
					}
				}

			}	
		}
	}

	/// <summary>
	/// Shows the bonus overlay only when the character has an event bonus.
	/// </summary>
	public void CheckBonus(){
	
		if(characterData.hasEventBonus == true){
			
			if(bonusEffect){
				bonusEffect.gameObject.SetActive(true);
			}
		}else{
			
			if(bonusEffect){
				bonusEffect.gameObject.SetActive(false);
			}
		}
	}
	
	public void HideBonus(){
		
		if(bonusEffect){	
			bonusEffect.gameObject.SetActive(false);
		}
	}
		
	//Called when Attempting to interact with a card, depends on the scenario
	public void Interact(){
		
		switch(HeroPanelManager.Instance.interactMode){
			default:
				ExamineCard();
				break;
			case InteractMode.EXAMINE:
				ExamineCard();
				break;			
			case InteractMode.ASSIGN_MISSION:
				AssignMission();
				break;	
			case InteractMode.REMOVE:
			
				RemoveCard();
			break;			
		}
	}
	
	/// <summary>
	/// Party slots are marked as empty by names containing "EMPTYSLOT". If exactly two slots of
	/// party0 are already empty, a prompt says a hero is required and nothing is removed. Otherwise
	/// each slot holding this hero becomes "EMPTYSLOT" plus that slot's index and the party is
	/// saved, then both the team and collection views are rebuilt.
	/// </summary>
	private void RemoveCard(){
		
		if(this.characterData.name.Contains("EMPTYSLOT")){
			return;
		}

		// Removal is refused while a dialog shows. The empty-slot guard above also
		// keeps placeholder cards from being removed.
		if(DialogMenu.Instance.dialogState == DialogState.Active){
			return;
		}

		//Get Saved Team
		PartyData activePartyData = PartyDataManager.Instance.GetActivePartyData();
		
		int emptySlot = 0;
		for(int i = 0; i<activePartyData.party0.Count;i++){
			if(activePartyData.party0[i].Contains("EMPTYSLOT")){
				emptySlot++;
			}
		}
		
		Debug.Log("EmptySlot: "+emptySlot);
		
		if(emptySlot == 2){

			GenericPromptData genericPromptData = new GenericPromptData(
				PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
				PromptsDB.Instance.GetRow(PromptsDB.rowIds.OneHeroRequired).GetStringDataByIndex(GameManager.language),
				null,
				null,
				PopUpColor.RED,
				ButtonOption.SINGLE,
				null);

			GenericPromptManager.Instance.ShowGenericPromptMenu(genericPromptData, false);
		}else{//Remove
			
			for(int i = 0; i<activePartyData.party0.Count;i++){
				if(activePartyData.party0[i] == this.characterData.name){
					
					activePartyData.party0[i] = string.Format("EMPTYSLOT{0}", i);
					PartyDataManager.Instance.SaveNewParty(activePartyData);
					Debug.Log("Removed Card");
					
				}
			}
			
			HeroPanelManager.Instance.RefreshTeam(RefreshMode.ALL);
			HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);
		}
		// The bonus is hidden and the drop sound plays whether or not the removal happened.
		HideBonus();
		AudioManager.Instance.Play("event:/UI/DropCard");
	}
	
	//gets called when card is touched
	public void ExamineCard(){
		
		// Only slot suffixes 0 to 2 and the empty name are rejected here, so placeholders with
		// other indices go on to the steps below.
		if(characterData.name == "EMPTYSLOT0" || characterData.name == "EMPTYSLOT1" || characterData.name == "EMPTYSLOT2" || characterData.name == string.Empty){
			
			AudioManager.Instance.Play("event:/UI/Error");
			return;
		}
		
		// When unowned, a tap tries to unlock while no dialog shows. Otherwise, in the
		// Menu scene it toggles the options panel through the shared player action so other cards
		// close theirs. In other scenes it opens stats directly.
		if(!owned && DialogMenu.Instance.dialogState == DialogState.Inactive){

			TryUnlock();
		}else{

			if(SceneManager.GetActiveScene().name == "Menu"){
				
				if(!optionsPanel.activeInHierarchy){
					AudioManager.Instance.Play("event:/UI/Confirm4");
					PlayerActionTracker.Instance.ReportAction(PlayerAction.OnToggleHeroOptions, new string[]{gameObject.name});					
				}else{
					AudioManager.Instance.Play("event:/UI/Back");
					HideHeroOptions();
				}
			}else{
				// Outside the "Menu" scene there is no options panel step, so stats open at once.
				ShowStats();
			}					
		}
	}

	/// <summary>
	/// The options panel takes the place of the level, stats and unlock widgets. Assigning is only
	/// possible for owned heroes that are not on a mission.
	/// </summary>
	private void ShowHeroOptions(){	

		iOSHapticController.instance.TriggerImpactMedium();

		optionsPanel.SetActive(true);
		levelUpArrowPanel.SetActive(false);
		expeditionStats.SetActive(false);
		levelProgressBar.SetActive(false);
		levelLabel.gameObject.SetActive(false);
		unlockButton.SetActive(false);
		if(owned && heroStatus != HeroStatus.MISSION){
			assignButton.GetComponent<Button>().interactable = true;
		}else{
			assignButton.GetComponent<Button>().interactable = false;
		}
		// Stats can't be opened while a dialog shows.
		if(DialogMenu.Instance.dialogState == DialogState.Active){
			statButton.interactable = false;
		}else{
			statButton.interactable = true;
		}
	}
	
	/// <summary>
	/// Restores the widgets that fit the current sort mode. The unlock button returns only for real
	/// heroes that are unowned.
	/// </summary>
	private void HideHeroOptions(){
		optionsPanel.SetActive(false);
		ToggleDisplayBasedOnSort();

		if(!characterData.name.Contains("EMPTYSLOT")){
			unlockButton.SetActive(!owned);
		}

		levelUpArrowPanel.SetActive(true);

	}
	
	/// <summary>
	/// Picks the player action that goes with the current scene and panel mode and hands it to the
	/// stats renderer. Unknown cases log an error and still render with PlayerAction.None.
	/// </summary>
	public void ShowStats(){
		
		AudioManager.Instance.Play ("event:/UI/Confirm");
		PlayerAction action = PlayerAction.None;
		
		switch(SceneManager.GetActiveScene().name){
			
			case "Menu":				
				
				switch(HeroPanelManager.Instance.panelMode){
					
					case HeroPanelMode.NORMAL:
						action = PlayerAction.OnViewPartyMenu;
						break;

					case HeroPanelMode.COMBAT_SETUP:
						action = PlayerAction.OnViewCombatSetup;
						
						break;

					case HeroPanelMode.EVENT_COMBAT_SETUP:
						action = PlayerAction.OnViewEventCombatSetup;
						
						break;
					default:
						Debug.LogError("Condition not found");
						break;
				}
				break;
			
			case "Game":

				action = PlayerAction.OnResumeCombatFromPause;
				break;
				
			default:
				Debug.LogError("You can't view hero stats in this scene");
				break;
		}		
		
		HeroStatsManager.Instance.RenderInfo(this,HeroStatTab.Profile,action);
		menuButton.ShowMenu("HeroStatsMenu");
	}
	
	public void Assign(){
		
		AudioManager.Instance.Play ("event:/UI/Confirm");
			
		// Outside the menu the game is paused behind the card list, so it is unpaused before the
		// team assignment menu opens.
		if(SceneManager.GetActiveScene().name != "Menu")
			PauseManager.Instance.Unpause();
		
		HeroPanelManager.Instance.ShowMainTeamAssignmentMenu(this);
	}
	
	private void AssignMission(){
		MissionDetailsManager.Instance.AssignHero(this);
	}
	
	/// <summary>
	/// Depends on the fill amount left by SetCardDisplay, so display must have run first. On
	/// success the card's name must match a CharacterNameDB row id exactly, or Enum.Parse throws
	/// before the hero is unlocked.
	/// </summary>
	public void TryUnlock(){

		if(!owned && levelProgressFill.fillAmount >= 1f){
				
			GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
				PromptsDB.Instance.GetRow(PromptsDB.rowIds.Awesome).GetStringDataByIndex(GameManager.language).ToUpper(),
				PromptsDB.Instance.GetRow(PromptsDB.rowIds.HeroUnlocked).GetStringDataByIndex(GameManager.language),					
				characterData.displayName.ToUpper(),
				PopUpColor.TEAL,
				cardImage.sprite,
				ButtonOption.SINGLE,
				null),false);

			CharacterDataManager.Instance.UnlockHero((CharacterNameDB.rowIds)System.Enum.Parse(typeof(CharacterNameDB.rowIds), this.characterData.name));
			AudioManager.Instance.Play ("event:/Stingers/Victory");
			HeroPanelManager.Instance.RefreshCollection(RefreshMode.ALL);

		}else{//Not Enough Cards 
			
			string text = PromptsDB.Instance.GetRow(PromptsDB.rowIds.CollectCard).GetStringDataByIndex(GameManager.language);
			// Turns literal backslash-n sequences in the stored prompt text into real line breaks.
			text = text.Replace("\\n",System.Environment.NewLine); 
			
			GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
				UIDB.Instance.GetRow(UIDB.rowIds.Locked).GetStringDataByIndex(GameManager.language).ToUpper(),
				text,
				characterData.displayName,
				PopUpColor.VIOLET,
				cardImage.sprite,
				ButtonOption.SINGLE,
				null),false);

			AudioManager.Instance.Play ("event:/UI/Error");
		}
	}
}
