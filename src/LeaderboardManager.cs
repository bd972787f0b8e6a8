using System.Text;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Fetches the Dominance leaderboard and shows it in the leaderboard menu.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    private static LeaderboardManager _instance = null;
    public static LeaderboardManager Instance { get { return _instance; } }

    [SerializeField] private Text leaderboardLabel;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    /// <summary>
    /// Shows the busy screen until the leaderboard arrives, then one line a player; an error
    /// shows the UhOh prompt.
    /// </summary>
    public void StartRequestLeaderboard()
    {
        BusyScreen.Instance.Show();

        GetLeaderboardRequest request = new GetLeaderboardRequest {
            StatisticName = GameConfig.Instance.cheater == 0 ? "Dominance" : "DominanceCheater"
        };

        PlayFabClientAPI.GetLeaderboard(request, result => {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < result.Leaderboard.Count; i++) {
                text.AppendFormat("{0}. {1} {2}\n", i + 1, result.Leaderboard[i].PlayFabId, result.Leaderboard[i].StatValue);
            }
            leaderboardLabel.text = text.ToString();
            BusyScreen.Instance.Hide();
            MenuEventManager.Instance.ShowMenu("LeaderboardMenu");
        }, error => {
            BusyScreen.Instance.Hide();
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
                Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language), error.ErrorMessage));
        });
    }
}
