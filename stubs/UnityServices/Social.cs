// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (Game Center / Play Games cannot be had
// here): a local user that signs in at once; reported scores and achievement progress are kept in memory,
// printed when reported and printed again by the leaderboard and achievement screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's TimeScope also has Today and Week; this stub keeps only AllTime, with the same
    /// value, 2.
    /// </summary>
    public enum TimeScope { AllTime = 2 }

    /// <summary>
    /// Unity's ILocalUser extends IUserProfile and also has friends, underage and LoadFriends; this
    /// stub keeps only authenticated and Authenticate(Action&lt;bool&gt;).
    /// </summary>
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
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[Social] local user signed in");
                callback?.Invoke(true);
            }
        }

        static readonly LocalUser sLocalUser = new LocalUser();
        // Best score reported per leaderboard, and highest progress reported per achievement, in report order.
        static readonly Dictionary<string, long> sBestScores = new Dictionary<string, long>();
        static readonly Dictionary<string, double> sAchievements = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return sLocalUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!sLocalUser.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            long best;
            if (!sBestScores.TryGetValue(board, out best) || score > best)
            {
                sBestScores[board] = score;
            }
            Console.WriteLine("[Social] ReportScore " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!sLocalUser.authenticated)
            {
                callback?.Invoke(false);
                return;
            }
            double previous;
            if (!sAchievements.TryGetValue(achievementID, out previous) || progress > previous)
            {
                sAchievements[achievementID] = progress;
            }
            Console.WriteLine("[Social] ReportProgress " + achievementID + " " + Percent(progress));
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[Social] leaderboards:" + List(sBestScores, s => s.ToString()));
        }

        /// <summary>One leaderboard, as GooglePlayGames' ShowLeaderboardUI(id) shows it.</summary>
        internal static void ShowLeaderboardUI(string board)
        {
            long best;
            Console.WriteLine("[Social] leaderboard " + board + ": " +
                (sBestScores.TryGetValue(board, out best) ? best.ToString() : "no score"));
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("[Social] achievements:" + List(sAchievements, Percent));
        }

        static string Percent(double progress)
        {
            return progress.ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }

        static string List<T>(Dictionary<string, T> entries, Func<T, string> format)
        {
            if (entries.Count == 0)
            {
                return " none";
            }
            var text = "";
            foreach (var entry in entries)
            {
                text += " " + entry.Key + "=" + format(entry.Value);
            }
            return text;
        }
    }
}
