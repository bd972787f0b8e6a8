// Stand-in for the PlayFab client SDK's request and result models: only the fields the game reads or sets; not PlayFab's code.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
    /// <summary>
    /// Empty here, unlike the SDK's LoginResult, which carries the player's PlayFabId and session
    /// ticket.
    /// </summary>
    public class LoginResult { }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { public List<string> Keys; }
    public class UserDataRecord { public string Value; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }

    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }

    public class GetTitleNewsRequest { }
    public class TitleNewsItem { public string Title; public string Body; public DateTime Timestamp; }
    public class GetTitleNewsResult { public List<TitleNewsItem> News; }

    public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; public bool? GeneratePlayStreamEvent; }
    public class ExecuteCloudScriptResult { public object FunctionResult; }

    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class StatisticValue { public string StatisticName; public int Value; }
    public class GetPlayerStatisticsRequest { public List<string> StatisticNames; }
    public class GetPlayerStatisticsResult { public List<StatisticValue> Statistics; }

    public class PlayerLeaderboardEntry { public string PlayFabId; public int StatValue; }
    public class GetLeaderboardRequest { public string StatisticName; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class LinkGoogleAccountRequest { public bool? ForceLink; }
    public class LinkGoogleAccountResult { }
    public class LinkGameCenterAccountRequest { public bool? ForceLink; public string GameCenterId; }
    public class LinkGameCenterAccountResult { }
}
