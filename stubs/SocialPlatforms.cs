// Plain stand-in of the sign-in and score service behind Unity's Social API and Game Center (not
// the service): the local user signs in, reported scores and achievements are kept and loaded back,
// and the two screens print what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
    }

    public enum TimeScope { Today, Week, AllTime }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        internal static bool bannerShown;

        /// <summary>With the banner on, a completed achievement is announced on screen.</summary>
        public static void ShowDefaultAchievementCompletionBanner(bool value) => bannerShown = value;

        /// <summary>The screen of one leaderboard: the scores kept on it.</summary>
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) => Social.LoadScores(leaderboardID, scores =>
        {
            // timeScope is ignored, so every kept score on the board is listed, unlike Game
            // Center, which limits the board to the chosen scope.
            Engine.Print("leaderboard screen " + leaderboardID + ": " + scores.Length + " scores");
            foreach (IScore s in scores) Engine.Print("  " + s.leaderboardID + " " + s.value);
        });
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in here always succeeds and calls back before returning; Game Center signs
                // in asynchronously and can fail.
                authenticated = true;
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
        }

        static LocalUser user;
        public static List<IScore> Scores;
        public static List<IAchievement> Achievements;

        internal static void Reset()
        {
            user = new LocalUser();
            Scores = new List<IScore>();
            Achievements = new List<IAchievement>();
            SocialPlatforms.GameCenter.GameCenterPlatform.bannerShown = false;
        }

        public static ILocalUser localUser => user;

        public static void LoadAchievements(Action<IAchievement[]> callback) => callback(Achievements.ToArray());

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) =>
            callback(Scores.Where(s => s.leaderboardID == leaderboardID).ToArray());

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                Achievements.RemoveAll(a => a.id == achievementID);
                Achievements.Add(new Achievement { id = achievementID, percentCompleted = progress });
                Engine.Print("achievement " + achievementID + " reported at " + progress + "%");
                if (SocialPlatforms.GameCenter.GameCenterPlatform.bannerShown && progress >= 100.0) Engine.Print("banner: achievement " + achievementID + " completed");
            }
            callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                // Every report is kept, so one player's scores repeat on the board, unlike Game
                // Center, which shows one entry per player.
                Scores.Add(new Score { leaderboardID = board, value = score });
                Engine.Print("score " + score + " reported to " + board);
            }
            callback(user.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            Engine.Print("achievements screen: " + Achievements.Count + " achievements");
            foreach (IAchievement a in Achievements) Engine.Print("  " + a.id + " " + a.percentCompleted + "%");
        }
    }
}
