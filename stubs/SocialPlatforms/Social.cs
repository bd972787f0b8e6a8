// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local user who signs in at once; not Unity's code.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Readonly here, unlike Unity's Social.Active, which can be set to another platform.
        /// </summary>
        public static readonly ISocialPlatform Active = new LocalSocialPlatform ();
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate (Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI ();
    }

    public class LocalSocialPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public string id { get { return "local-player"; } }
            public string userName { get { return "Player"; } }
            public bool authenticated { get; private set; }
            public void Authenticate (Action<bool, string> callback) { authenticated = true; callback?.Invoke (true, null); }
        }

        readonly LocalUser user = new LocalUser ();
        public ILocalUser localUser { get { return user; } }
        public void ShowAchievementsUI () { Debug.Log ("Social: achievements UI shown"); }
    }
}
