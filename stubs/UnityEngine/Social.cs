// Stand-in for the Unity engine (UnityEngine.Social): not signed in.
// Sign-in answers false, reports answer false, the achievement and leaderboard screens show nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            /// <summary>
            /// Sign-in always reports false here, while Unity passes the social platform's actual
            /// sign-in result to the callback.
            /// </summary>
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        }

        private static readonly ILocalUser s_localUser = new LocalUser();

        public static ILocalUser localUser { get { return s_localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
    }
}
