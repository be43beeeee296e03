// Test helper: a game launched from the start (example/) with its own prefs file, driven by the
// same typed commands a player uses.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Player
    {
        public readonly string Prefs;
        public Host Host;

        public Player(string prefs = null)
        {
            Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "dino-" + Guid.NewGuid().ToString("N") + ".prefs");
            Host = Host.Launch(Prefs);
        }

        // Quits (saving) and launches the program again on the same prefs file.
        public Player Relaunch()
        {
            Do("quit");
            return new Player(Prefs);
        }

        public Player Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                string output = Host.Run(c);
                Assert.True(output.Length == 0 || c == "quit", c + ": " + output);
            }
            Assert.Empty(Engine.errors);
            return this;
        }

        public string Screen()
        {
            return Host.Screen();
        }

        // From the menu into a game in WildPlay, the overlay started.
        public Player WildPlay()
        {
            if (Screen().Contains("[Claim]")) Do("press Claim", "press OK");
            return Do("press WildPlay", "press Start", "wait 1.2");
        }

        public static T Find<T>(Func<T, bool> match = null) where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(match ?? (t => true));
        }
    }
}
