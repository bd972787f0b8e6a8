using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using Google2u;

/// <summary>
/// Controls information on the <c>SpecialEvent</c> button on the main menu.
/// </summary>
public class SpecialEventButton : ButtonBehaviour
{
    [Tooltip("Actual icon of loot reward")]
    public Image lootIcon;
    [Tooltip("Display the name of the event")]
    public Text eventName;
    [Tooltip("Background banner image of event")]
    public Image eventBanner;
    [Tooltip("Sprite to use when the event is not over")]
    public Sprite eventActiveSprite;
    [Tooltip("Sprite to use when the event is over")]
    public Sprite eventEndSprite;
    [Tooltip("Sprite to use when there is a new event to update")]
    public Sprite eventUpdateSprite;
    [Tooltip("Sprite atlas that contains all the possible loot icon sprites")]
    public SpriteAtlas lootAtlas;
    [Tooltip("Text in the button which indicates that it is a new event")]
    public GameObject specialEventHeaderLabel;


    /// <summary>
    /// To be called when the SpecialEventManager has been initialized. Sets values to be displayed on the button.
    /// </summary>
    public void InitializeButton()
    {

        //Sets the sprite of Actual loot icon
        if (SpecialEventManager.Instance.eventData.eventLoot != Loot.None)
        {
            // The atlas sprite is looked up by the Loot enum's name, so each sprite must be named
            // exactly like its enum value. With no match, GetSprite returns null and the Image
            // draws a plain rectangle.
            lootIcon.sprite = lootAtlas.GetSprite(SpecialEventManager.Instance.eventData.eventLoot.ToString());
            lootIcon.enabled = true;

        }
        else
        {
            // Clearing and hiding the icon keeps a previous event's loot from staying visible when
            // the button is initialized again.
            lootIcon.sprite = null;
            lootIcon.enabled = false;
        }

        // Each handled state sets the flash explicitly because the button can be initialized again
        // after the state changes. Unhandled states leave text, banner and flash as they were.
        switch (SpecialEventManager.Instance.state)
        {
            case SpecialEventStatus.Active:
                // Only English shows the event's own name, upper-cased, so "Test Event" becomes
                // "TEST EVENT". Other languages show a generic localized label instead.
                if (GameManager.language == (int)Language.English)
                {
                    // In English only
                    eventName.text = SpecialEventManager.Instance.eventData.eventName.ToUpper();
                }
                else
                {
                     // In other language
                    eventName.text = UIDB.Instance.GetRow(UIDB.rowIds.SpecialEvent).GetStringDataByIndex(GameManager.language);
                }
                //Sets the banner to the active event banner
                eventBanner.sprite = eventActiveSprite;
                // In Special Event, button will be flashing
                buttonFlash.SetActive(true); 
                break;
            case SpecialEventStatus.Outdated:
                //Sets the text to update
                eventName.text = UIDB.Instance.GetRow(UIDB.rowIds.UpdateNow).GetStringDataByIndex(GameManager.language);
                //Sets the banner to Get Event banner
                eventBanner.sprite = eventUpdateSprite;
                buttonFlash.SetActive(true);
                break;
            case SpecialEventStatus.PostGame:
                //Sets the text to ended
                eventName.text = UIDB.Instance.GetRow(UIDB.rowIds.EventEnded).GetStringDataByIndex(GameManager.language); 
                //Sets the banner to Ended
                eventBanner.sprite = eventEndSprite;
                buttonFlash.SetActive(false);
                break;
            //Show button text correct only for Active state
            case SpecialEventStatus.Inactive:
                // Text and banner are left unchanged here, so whatever the button last showed
                // stays visible.
                Debug.LogError("This shouldn't show");
                buttonFlash.SetActive(false);
                break;
            default:
                break;
        }

        // Only English show header for new event
        if (GameManager.language == (int)Language.English)
        {
            // The header depends only on language, so it also shows for ended and outdated events.
            specialEventHeaderLabel.SetActive(true);
        }
        else
        {
            specialEventHeaderLabel.SetActive(false);
        }
    }

    /// <summary>
    /// To be called on the main menu when the Special Event button is clicked.
    /// </summary>
    public void ShowSpecialEventMenu()
    {
        //If the tapped SpecialEventButton is outdated
        if (SpecialEventManager.Instance.state == SpecialEventStatus.Outdated)
        {
            // An outdated event is never loaded; the player gets the update prompt instead.
            Debug.LogWarning("Event not available. This shouldn't even show");
            //Call the PromptMenu
            ShowErrorPrompt();
        }
        else
        {
            // The busy screen stays up until the fetch calls back into OnContentRetrieved.
            BusyScreen.Instance.Show();
            //Gets all the data from the backend
            SpecialEventManager.Instance.GetAllEventContent(OnContentRetrieved);
        }
    }

    /// <summary>
    /// Once all the data is retrieved from the server, show a certain event menu.
    /// </summary>
    /// <param name="isSuccessful">Whether the attempt is successful and data is available/correct.</param>
    private void OnContentRetrieved(bool isSuccessful)
    {
        if (isSuccessful)
        {
            //The event type is LootFarming
            switch (SpecialEventManager.Instance.eventData.eventType)
            {
                case SpecialEventType.LootFarming:
                    // Hidden before choosing a screen, so a state other than Active or PostGame
                    // leaves the player on the current menu with nothing opened.
                    BusyScreen.Instance.Hide();

                    //Event is still active
                    if(SpecialEventManager.Instance.state == SpecialEventStatus.Active)
                        SpecialEventMenuManager.Instance.InitializeMenu(); //display all rooms
                    else if (SpecialEventManager.Instance.state == SpecialEventStatus.PostGame)                      //display the shop part only
                        MenuEventManager.Instance.ShowMenu("EventShopMenu");
                    break;
                //The event type is Competitive Leaderboard
                case SpecialEventType.CompetitiveLeaderboard:
                    LeaderboardManager.Instance.StartRequestLeaderboard();
                    break;
                //The event type is invalid
                default:
                    Debug.Log("<color=yellow>UNDEFINED CASE</color>");
                    break;
            }
        }
        else
        {
            //Stop showing the busy screen and show main menu
            BusyScreen.Instance.Hide();
            // A failed fetch returns the player to the main hub rather than opening a half-loaded
            // event.
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewMainHub); //go back to main menu
        }
    
    }

    /// <summary>
    /// Calls the prompt when a player tries to start an event that is not available
    /// </summary>
    private void ShowErrorPrompt()
    {
        AudioManager.Instance.Play("event:/UI/Error");

        string newText = PromptsDB.Instance.GetRow(PromptsDB.rowIds.UpdateApp).GetStringDataByIndex(GameManager.language);
        // The localized text stores line breaks as a literal backslash followed by n, which
        // becomes a real newline here.
        newText = newText.Replace("\\n", System.Environment.NewLine);
        // DOUBLE gives the prompt two buttons, and the player's choice arrives in PromptCallback
        // as true or false.
        GenericPromptData data = new GenericPromptData(
            PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
           newText,
            null,
            null,
            PopUpColor.TEAL,
            ButtonOption.DOUBLE,
            PromptCallback);

        //show popup prompt
        GenericPromptManager.Instance.ShowGenericPromptMenu(data);
    }

    /// <summary>
    /// Calls the google store page to update app if the player chooses the online play.
    /// </summary>
    private void PromptCallback(bool result)
    {
        // The main hub is reported for either choice, before the store page may be opened.
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewMainHub); //go back to main menu

        //User chooses to update app
        if (result)
            Application.OpenURL(GameSettings.googleStorePage);
    }
}
