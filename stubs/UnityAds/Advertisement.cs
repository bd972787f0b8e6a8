// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; a shown video reports Finished unless a test set NextResult; not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        /// <summary>What the next shown video reports; only a test sets it. Back to Finished after each show.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize (string gameId)
        {
            Debug.Log ("Unity Ads initialized: " + gameId);
            isInitialized = true;
        }

        public static bool IsReady () { return isInitialized; }

        public static void Show (string placementId, ShowOptions options)
        {
            ShowResult result = isInitialized ? NextResult : ShowResult.Failed;
            NextResult = ShowResult.Finished;
            Debug.Log ("Unity Ads video " + placementId + ": " + result);
            if (options != null && options.resultCallback != null) options.resultCallback (result);
        }
    }
}
