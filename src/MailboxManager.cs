using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// The mailbox: the server puts delivered goods (paid purchases) in the player's user data under
/// "Mail"; RequestMail collects them, grants them as a parcel and empties the mailbox.
/// </summary>
public class MailboxManager : MonoBehaviour
{
    private static MailboxManager _instance = null;
    public static MailboxManager Instance { get { return _instance; } }

    private const string mailKey = "Mail";

    [Serializable]
    public class MailData
    {
        public List<Reward> rewards = new List<Reward>();
    }

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void RequestMail()
    {
        GetUserDataRequest request = new GetUserDataRequest { Keys = new List<string> { mailKey } };

        PlayFabClientAPI.GetUserData(request, result => {
            UserDataRecord record;
            MailData mail = null;
            if (result.Data != null && result.Data.TryGetValue(mailKey, out record) && !string.IsNullOrEmpty(record.Value)) {
                mail = JsonUtility.FromJson<MailData>(record.Value);
            }

            if (mail == null || mail.rewards.Count == 0) {
                PlayerActionTracker.Instance.ReportAction(PlayerAction.OnMailboxEmpty);
                return;
            }

            // Emptied before granting, so the same mail is never granted twice.
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { mailKey, string.Empty } } },
                updated => {
                    RewardManager.Instance.InitializeAndSaveRewards(mail.rewards, Rarity.COMMON, true);
                    RewardManager.Instance.ShowRewardMenu();
                },
                error => Debug.LogWarning("Could not empty the mailbox: " + error.ErrorMessage));
        },
        error => Debug.LogWarning("Could not get mail: " + error.ErrorMessage));
    }
}
