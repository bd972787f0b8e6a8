/*
 * Styles a button with the green sprite, the Google icon and the Google glow colour, and opens the
 * achievements screen when pressed. Without network reachability it plays an error sound and shows
 * a localized no-internet prompt. Otherwise it shows the busy screen and authenticates, and
 * LoadAchievements handles the result.
 */
using UnityEngine;

using UnityEngine.UI;

using Google2u;

public class GameServicesButton : MonoBehaviour 
{
	public Sprite greenSprite;
	public Sprite whiteSprite;

	public Sprite appleSprite;
	public Sprite googleSprite;

	public Color iosGlowColor;
	public Color googleGlowColor;

	public Image buttonRenderer;
	public Image iconRenderer;
	public Image glowRenderer;

	void Start()
	{
		buttonRenderer.sprite = greenSprite;
		iconRenderer.sprite = googleSprite;
		glowRenderer.color = googleGlowColor;
	}

	public void ShowAchievements()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			AudioManager.Instance.Play("event:/UI/Confirm");
			BusyScreen.Instance.Show();
			GameServicesManager.Instance.AuthenticateGameService(LoadAchievements);
			return;
		}

		AudioManager.Instance.Play("event:/UI/Error");
		GenericPromptData promptData = new GenericPromptData(PromptsDB.Instance.GetRow(PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language), PromptsDB.Instance.GetRow(PromptsDB.rowIds.NoInternet).GetStringDataByIndex(GameManager.language));
		GenericPromptManager.Instance.ShowGenericPromptMenu(promptData);
	}

	/// <summary>
	/// Callback for AuthenticateGameService. The busy screen is hidden and the message is logged
	/// either way; the message is shown to the player only on failure.
	/// </summary>
	void LoadAchievements(bool result, string message)
	{
		BusyScreen.Instance.Hide();
		Debug.Log(message);

		if (result)
		{
			Social.ShowAchievementsUI();
			return;
		}

		QuickPrompter.Instance.ShowQuickPrompt(message);
	}
}
