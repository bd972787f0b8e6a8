// Stand-in for Unity's Application (data folder, reachability, version) set by the host; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string _dataPath;

        /// <summary>The folder the game saves in; the host sets it (default: a folder under the temp directory).</summary>
        public static string persistentDataPath
        {
            get { if (_dataPath == null) { _dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data"); Directory.CreateDirectory(_dataPath); } return _dataPath; }
            set { _dataPath = value; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0.0";
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
    }
}
