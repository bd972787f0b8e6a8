/*
 * Shows or hides a CanvasGroup by setting its alpha to 1 or 0 when the player-action tracker
 * reports one of the configured actions. It subscribes 0.02 seconds after Awake via Invoke, and
 * OnDestroy removes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGroupController : MonoBehaviour
{
	[SerializeField] CanvasGroup canvasGroup;
	public PlayerAction[] showOnEvents;
	public PlayerAction[] hideOnEvents;

	void Awake()
	{
		Invoke ("Subscribe", 0.02f);
	}

	void Subscribe()
	{
		PlayerActionTracker.OnPlayerAction += HandleEvents;
	}

	void OnDestroy()
	{
		PlayerActionTracker.OnPlayerAction -= HandleEvents;
	}

	void HandleEvents(PlayerAction action, params string[] param)
	{
		// The show list is checked first, so an action listed in both arrays only shows the group.
		// Only alpha changes; interactivity and raycast blocking stay as they were.
		for (int i = 0; i < showOnEvents.Length; i++)
		{
			if (showOnEvents[i] == action)
			{
				ShowGroup ();
				return;
			}
		}
		for (int i = 0; i < hideOnEvents.Length; i++)
		{
			if (hideOnEvents[i] == action)
			{
				HideGroup ();
				return;
			}
		}
	}

	void ShowGroup()
	{
		canvasGroup.alpha = 1f;
	}
	void HideGroup()
	{
		canvasGroup.alpha = 0f;
	}
}
