using System;
using System.IO;
using System.Reflection;
using App.Models;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A new player in a new world, and the player's commands as example/ takes them.</summary>
    public static class Play
    {
        private static StringWriter sPrinted = new StringWriter();

        /// <summary>The player's data of this test run, apart from any other run's.</summary>
        private static readonly string sDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        /// <summary>What the game and the stand-ins printed since the player was made.</summary>
        public static string Printed { get { return sPrinted.ToString(); } }

        /// <summary>A new install: empty player data, no ad loaded yet.</summary>
        public static void NewPlayer()
        {
            // The prefabs are there before anything loads, as in the program.
            Scenes.Register();
            EngineHost.Reset();
            PlayerPrefs.FilePath = Path.Combine(sDataPath, "PlayerPrefs.json");
            PlayerPrefs.DeleteAll();
            typeof(RewardBasedVideoAd).GetField("mLoaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(RewardBasedVideoAd.Instance, false);
            sPrinted = new StringWriter();
            Console.SetOut(sPrinted);
        }

        /// <summary>A player past the tutorial, at Home with its entrance animation done.</summary>
        public static string AtHome()
        {
            NewPlayer();
            Player.Instance.TutoSeen = true;
            EngineHost.Reset();
            return Start("wait 1", "screen");
        }

        /// <summary>Starts the game as example/ does, then runs the commands; returns the last screen.</summary>
        public static string Start(params string[] commands)
        {
            Host.Start();
            return Run(commands);
        }

        public static string Run(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
                screen = Host.Run(command) ?? screen;
            return screen;
        }

        public static string Screen()
        {
            return Host.Run("screen");
        }

        /// <summary>A played game of that mode and score, ended.</summary>
        public static GameResult Result(GameConfig config, int score, int previousHighscore = 0)
        {
            var result = new GameResult(config, previousHighscore);
            result.TickStart();
            result.IncrementScore(score);
            result.FlagGameOver(false);
            return result;
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
