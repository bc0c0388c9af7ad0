using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game as the engine would and reads the player's commands from standard input,
    /// one a line, until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Start();

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
                Host.Run(line);
        }
    }
}
