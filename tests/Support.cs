using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A new player in a new world, and the player's commands as example/ takes them.</summary>
    public static class Play
    {
        public static void NewPlayer()
        {
            EngineHost.Reset();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests", "PlayerPrefs.json");
            PlayerPrefs.DeleteAll();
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

        public static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }
    }
}
