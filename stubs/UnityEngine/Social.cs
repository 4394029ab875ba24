// Stand-in for the engine's UnityEngine.Social and UnityEngine.SocialPlatforms: the active social
// platform, and the engine's own local platform, active at first, which signs nobody in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        // Setting null goes back to the engine's local platform.
        public static ISocialPlatform Active
        {
            get
            {
                if (active == null) active = new Local();
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The engine's own platform: no service behind it, so nobody signs in and nothing is kept.
    public class Local : ISocialPlatform
    {
        class NoUser : ILocalUser
        {
            public string id { get { return ""; } }
            public string userName { get { return ""; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null) callback(false);
            }
        }

        readonly ILocalUser user = new NoUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements: nobody is signed in (local platform).");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: nobody is signed in (local platform).");
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Only here so that a using of this namespace compiles; nothing calls it.
    public static class GameCenterPlatform
    {
    }
}
