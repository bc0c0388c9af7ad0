// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi; the plugin cannot be had
// here): configuration and activation are printed; a leaderboard shown is the one UnityEngine.Social keeps.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        PlayGamesPlatform() { }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Console.WriteLine("[GooglePlayGames] InitializeInstance");
        }

        public static PlayGamesPlatform Activate()
        {
            Console.WriteLine("[GooglePlayGames] Activate");
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Social.ShowLeaderboardUI(leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
