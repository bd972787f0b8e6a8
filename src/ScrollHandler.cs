/*
 * Disables a ScrollRect and a ScrollSwipeManager while a dialog menu is shown and re-enables them
 * when it is hidden. Subscriptions exist only while this component is enabled. OnEnable also
 * checks the dialog's current state, so a component enabled during an open dialog starts locked.
 * Viewing the daily reward page also unlocks scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollHandler : MonoBehaviour 
{
	public ScrollRect scrollRect;
	public ScrollSwipeManager scrollSwipeManager;

	void OnEnable()
	{
		DialogMenu.OnDialogMenuEvent += ToggleScrollLock;

		PlayerActionTracker.OnPlayerAction += PlayerActionHandler;

		// Only the Active and Inactive states change the lock here; any other state leaves both
		// components as they were.
		if (DialogMenu.Instance != null) 
		{
			if (DialogMenu.Instance.dialogState == DialogState.Active) 
			{
				LockScroll ();
			}
			else if (DialogMenu.Instance.dialogState == DialogState.Inactive) 
			{
				UnlockScroll ();
			}
		}
	}

	void OnDisable()
	{
		DialogMenu.OnDialogMenuEvent -= ToggleScrollLock;

		PlayerActionTracker.OnPlayerAction -= PlayerActionHandler;
	}

	void PlayerActionHandler(PlayerAction action, params string[] param)
	{
		if (action == PlayerAction.OnViewDailyRewardPage) 
		{
			UnlockScroll ();
		}

	}

	void ToggleScrollLock(DialogMenuEvent dialogEvent)
	{

		switch (dialogEvent)
		{
		case DialogMenuEvent.Show:
			LockScroll ();
			break;
		case DialogMenuEvent.Hide:
			UnlockScroll ();
			break;
		// Any dialog event other than Show unlocks.
		default:
			UnlockScroll ();
			break;
		}
	}

	void LockScroll()
	{
		// Either reference may be left unassigned, and each is toggled only if it is set.
		if (scrollRect != null) 
		{
			scrollRect.enabled = false;
		}

		if (scrollSwipeManager != null) 
		{
			scrollSwipeManager.enabled = false;
		}
	}

	void UnlockScroll()
	{

		if (scrollRect != null) 
		{
			scrollRect.enabled = true;
		}

		if (scrollSwipeManager != null) 
		{
			scrollSwipeManager.enabled = true;
		}
	}
}
