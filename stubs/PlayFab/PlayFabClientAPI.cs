// Stand-in for the PlayFab client SDK's PlayFabClientAPI: answers each call at once, in process, from PlayFabStandIn; not PlayFab's code.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn () { return PlayFabStandIn.PlayFabId != null; }

        public static void LoginWithCustomID (LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => {
                // The same id for the same custom id, as the server keeps one account a device.
                uint hash = 2166136261;
                foreach (char c in request.CustomId ?? "") hash = (hash ^ c) * 16777619;
                PlayFabStandIn.PlayFabId = hash.ToString ("X8");
                return new LoginResult ();
            });
        }

        public static void UpdateUserData (UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => {
                foreach (var pair in request.Data) PlayFabStandIn.UserData[pair.Key] = pair.Value;
                return new UpdateUserDataResult ();
            });
        }

        public static void GetUserData (GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => new GetUserDataResult {
                Data = Pick (PlayFabStandIn.UserData, request.Keys).ToDictionary (p => p.Key, p => new UserDataRecord { Value = p.Value })
            });
        }

        public static void GetTitleData (GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => new GetTitleDataResult {
                Data = Pick (PlayFabStandIn.TitleData, request.Keys).ToDictionary (p => p.Key, p => p.Value)
            });
        }

        public static void GetTitleNews (GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback, object customData)
        {
            Answer (resultCallback, errorCallback, () => new GetTitleNewsResult { News = new List<TitleNewsItem> (PlayFabStandIn.TitleNews) });
        }

        /// <summary>Recorded in CloudScriptCalls; succeeds with no result.</summary>
        public static void ExecuteCloudScript (ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // No script runs and FunctionResult stays null, unlike the service, which runs the
            // named CloudScript handler.
            Answer (resultCallback, errorCallback, () => {
                PlayFabStandIn.CloudScriptCalls.Add ((request.FunctionName, request.FunctionParameter));
                return new ExecuteCloudScriptResult ();
            });
        }

        public static void UpdatePlayerStatistics (UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => {
                foreach (var update in request.Statistics) PlayFabStandIn.Statistics[update.StatisticName] = update.Value;
                return new UpdatePlayerStatisticsResult ();
            });
        }

        public static void GetPlayerStatistics (GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => new GetPlayerStatisticsResult {
                Statistics = Pick (PlayFabStandIn.Statistics, request.StatisticNames).Select (p => new StatisticValue { StatisticName = p.Key, Value = p.Value }).ToList ()
            });
        }

        public static void GetLeaderboard (GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The stored list comes back as it was set, not ranked by value as the service ranks
            // it.
            Answer (resultCallback, errorCallback, () => {
                List<PlayerLeaderboardEntry> board;
                PlayFabStandIn.Leaderboards.TryGetValue (request.StatisticName ?? "", out board);
                return new GetLeaderboardResult { Leaderboard = new List<PlayerLeaderboardEntry> (board ?? new List<PlayerLeaderboardEntry> ()) };
            });
        }

        public static void LinkGoogleAccount (LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => new LinkGoogleAccountResult ());
        }

        public static void LinkGameCenterAccount (LinkGameCenterAccountRequest request, Action<LinkGameCenterAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer (resultCallback, errorCallback, () => new LinkGameCenterAccountResult ());
        }

        // Only the asked-for keys that are held; all held keys when none are asked for.
        static IEnumerable<KeyValuePair<string, T>> Pick<T> (Dictionary<string, T> held, List<string> keys)
        {
            return held.Where (p => keys == null || keys.Count == 0 || keys.Contains (p.Key)).ToList ();
        }

        // Answered at once. The SDK calls back from Unity's frame loop, where an exception is logged
        // and does not reach the caller; so here too.
        static void Answer<T> (Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<T> answer)
        {
            // Answered before the call returns, unlike the SDK, which sends a web request and
            // calls back on a later frame; no login is needed first here.
            try {
                if (PlayFabStandIn.Online)
                    resultCallback?.Invoke (answer ());
                else
                    errorCallback?.Invoke (new PlayFabError { ErrorMessage = "Cannot reach the PlayFab server." });
            }
            catch (Exception e) {
                Debug.LogError (e.ToString ());
            }
        }
    }
}
