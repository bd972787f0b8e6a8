/*
 * Links the player's account to a Google account through PlayFab after a confirm prompt.
 * Confirming shows the busy screen and sends a link request with ForceLink set. The success or
 * error callback hides the busy screen and shows a result prompt. On success it also marks the
 * game service as preferred and redraws the button. With refreshOnLanguageToggle set, the label is
 * redrawn on each language change.
 */
using UnityEngine;

using UnityEngine.UI;

using Google2u;
using UnityEngine.SocialPlatforms;

using PlayFab;
using PlayFab.ClientModels;

public class GameServicesLinkButton : MonoBehaviour
{
	public Sprite greenSprite;
	public Sprite whiteSprite;

	public Sprite appleSprite;
	public Sprite googleSprite;

	public Color iosTextColor;
	public Color googleTextColor;

	public Color iosGlowColor;
	public Color googleGlowColor;

	public Image buttonRenderer;
	public Image iconRenderer;
	public Text textRenderer;
	public Image glowRenderer;

	/// <summary>
	/// Read at each subscribe and unsubscribe, so it has to stay fixed while the object is enabled
	/// to keep the two paired.
	/// </summary>
	public bool refreshOnLanguageToggle;

	void OnEnable()
	{
		if (refreshOnLanguageToggle)
		{
			PlayerActionTracker.OnPlayerAction += HandlePlayerAction;
		}

	}

	void OnDisable()
	{
		if (refreshOnLanguageToggle)
		{
			PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
		}

	}

	/// <summary>
	/// Removing a handler that is not subscribed has no effect on a C# event, so OnDestroy running
	/// after OnDisable does no harm.
	/// </summary>
	void OnDestroy()
	{
		if (refreshOnLanguageToggle)
		{
			PlayerActionTracker.OnPlayerAction -= HandlePlayerAction;
		}
	}

	void HandlePlayerAction(PlayerAction action, string[] param)
	{
		switch (action)
		{
		case PlayerAction.OnLanguageChange:
			RefreshButton();
			break;
		}
	}

	void Start()
	{
		RefreshButton();
	}

	void RefreshButton()
	{
		buttonRenderer.sprite = greenSprite;
		iconRenderer.sprite = googleSprite;
		glowRenderer.color = googleGlowColor;

		textRenderer.color = googleTextColor;
		textRenderer.transform.GetComponent<Shadow>().effectColor = new Color(0.0f,0.0f,0.0f,0.5f);

		textRenderer.text = UIDB.Instance.GetRow(UIDB.rowIds.GoogleAccount).GetStringDataByIndex(GameManager.language).ToUpper();
	}
	
	public void LinkAccount()
	{
		AudioManager.Instance.Play("event:/UI/Confirm");

		string accountType = "Game Center";

		// The GoogleAccount label replaces the initial value before it is used, and it is passed
		// along with a message that contains a {0} placeholder.
		accountType = UIDB.Instance.GetRow(UIDB.rowIds.GoogleAccount).GetStringDataByIndex(GameManager.language);

		GenericPromptData promptData = new GenericPromptData("LINK ACCOUNT", "Are you sure you want to link your {0} account to this player?", accountType
			, null, PopUpColor.TEAL, ButtonOption.DOUBLE, LinkAccountSelect);

		GenericPromptManager.Instance.ShowGenericPromptMenu(promptData);

	}

	/// <summary>
	/// A false result leaves everything unchanged.
	/// </summary>
	void LinkAccountSelect(bool result)
	{
		if (result)
		{
			BusyScreen.Instance.Show();

			LinkGoogleAccount();
		}
	}
		
	/// <summary>
	/// Builds the request from the local Social user's id with ForceLink set, and reports through
	/// the same feedback and error paths as the Google link.
	/// </summary>
	void LinkGameCenterAccount()
	{
		LinkGameCenterAccountRequest linkRequest = new LinkGameCenterAccountRequest()
		{
			ForceLink = true,
			GameCenterId = Social.Active.localUser.id
		};

		PlayFabClientAPI.LinkGameCenterAccount(linkRequest,  

			(obj) => {

				ShowLinkedFeedback();

			},

			(obj) => {

				ShowErrorAndQuit(obj.ErrorMessage);

			});

	}

	void LinkGoogleAccount()
	{
		// ForceLink makes PlayFab link the account even if it is already linked to another player.
		LinkGoogleAccountRequest linkRequest = new LinkGoogleAccountRequest()
		{
			ForceLink = true
		};

		PlayFabClientAPI.LinkGoogleAccount(linkRequest,  

			(obj) => {

				ShowLinkedFeedback();

			},

			(obj) => {	
				
				ShowErrorAndQuit(obj.ErrorMessage);

			});

	}

	void ShowLinkedFeedback()
	{
		
		BusyScreen.Instance.Hide();
		PlayFabManager.Instance.SetPreferGameService();

		GenericPromptData promptData = new GenericPromptData(PromptsDB.Instance.GetRow(PromptsDB.rowIds.Awesome).GetStringDataByIndex(GameManager.language),
			"Success! Your account has been linked", null, null, PopUpColor.GREEN, ButtonOption.SINGLE, null);

		GenericPromptManager.Instance.ShowGenericPromptMenu(promptData);

		RefreshButton();

	}

	/// <summary>
	/// Hides the busy screen and shows PlayFab's error message under the localized UhOh title;
	/// nothing else is stopped or closed.
	/// </summary>
	void ShowErrorAndQuit(string message)
	{
		BusyScreen.Instance.Hide();

		GenericPromptData promptData = new GenericPromptData(PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
			message);

		GenericPromptManager.Instance.ShowGenericPromptMenu(promptData);
	}

}
