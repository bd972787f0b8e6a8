// Stand-in for the PlayFab title and player data on the server: what the in-process PlayFabClientAPI answers from; not PlayFab's code.
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// What the stand-in server holds. The host or a test puts in title data, news, statistics and
    /// leaderboards; user data keeps what the game saved. Host.Reset does not clear it: call Reset().
    /// </summary>
    public static class PlayFabStandIn
    {
        public static Dictionary<string, string> TitleData = new Dictionary<string, string> ();
        public static List<TitleNewsItem> TitleNews = new List<TitleNewsItem> ();
        public static Dictionary<string, int> Statistics = new Dictionary<string, int> ();
        public static Dictionary<string, string> UserData = new Dictionary<string, string> ();
        public static List<(string FunctionName, object FunctionParameter)> CloudScriptCalls = new List<(string, object)> ();
        public static Dictionary<string, List<PlayerLeaderboardEntry>> Leaderboards = new Dictionary<string, List<PlayerLeaderboardEntry>> ();
        /// <summary>False: every call fails with a PlayFabError, as when the server can't be reached.</summary>
        public static bool Online = true;
        public static string PlayFabId;

        public static void Reset ()
        {
            TitleData.Clear (); TitleNews.Clear (); Statistics.Clear (); UserData.Clear ();
            CloudScriptCalls.Clear (); Leaderboards.Clear ();
            Online = true;
            PlayFabId = null;
        }
    }
}
