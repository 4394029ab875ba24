// Stand-in for the play-games service's PlayGamesPlatform: a social platform whose sign-in succeeds
// as a local player (the machine's user) while the network is reachable, which keeps the progress
// and scores reported to it while signed in, and which holds the saved-game client (files under
// Application.persistentDataPath).
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        // Made on first use, with or without InitializeInstance.
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>
        /// The configuration is ignored here, while the real library keeps it for the platform it
        /// builds.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Log("initialized");
        }

        // Makes this platform Social.Active.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("[Play Games] " + message);
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly SavedGameClient savedGame;

        PlayGamesPlatform()
        {
            savedGame = new SavedGameClient(user);
        }

        public ILocalUser localUser { get { return user; } }

        public ISavedGameClient SavedGame { get { return savedGame; } }

        public void SignOut()
        {
            user.SignOut();
            Log("signed out");
        }

        // Nothing is kept, and the answer is false, while nobody is signed in.
        public void ReportProgress(string achievementID, double progressPercent, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null) callback(false);
                return;
            }
            double old;
            // Progress is kept only in memory for this run, and only a higher value replaces the
            // stored one.
            if (!progress.TryGetValue(achievementID, out old) || progressPercent > old)
            {
                progress[achievementID] = progressPercent;
            }
            Log("progress " + achievementID + " " + progressPercent + "%");
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                if (callback != null) callback(false);
                return;
            }
            long old;
            if (!scores.TryGetValue(board, out old) || score > old)
            {
                scores[board] = score;
            }
            Log("score " + board + " " + score);
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Writes the kept progress to the console instead of opening the service's achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements (" + progress.Count + "):");
            foreach (KeyValuePair<string, double> entry in progress)
            {
                Debug.Log("  " + entry.Key + ": " + entry.Value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%");
            }
        }

        /// <summary>
        /// Writes each board's kept score to the console instead of opening a leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards (" + scores.Count + "):");
            foreach (KeyValuePair<string, long> entry in scores)
            {
                Debug.Log("  " + entry.Key + ": " + entry.Value);
            }
        }
    }

    // The player on this machine: signed in only while the network is reachable.
    class PlayGamesLocalUser : ILocalUser
    {
        public string id { get; private set; } = "";
        public string userName { get; private set; } = "";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // The name and id come from the machine's user account, not from a Google account.
                userName = Environment.UserName;
                id = "local-" + Environment.UserName;
                authenticated = true;
            }
            else
            {
                SignOut();
            }
            PlayGamesPlatform.Log(authenticated ? "signed in as " + userName : "sign-in failed: network not reachable");
            if (callback != null) callback(authenticated);
        }

        public void SignOut()
        {
            id = "";
            userName = "";
            authenticated = false;
        }
    }
}
