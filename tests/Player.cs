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

        // A prefs file holding what an earlier launch saved: key, value, key, value...
        public static string Saved(params object[] keyValues)
        {
            string path = Path.Combine(Path.GetTempPath(), "dino-" + Guid.NewGuid().ToString("N") + ".prefs");
            new Player(path).Do("press Claim", "press OK");
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                object v = keyValues[i + 1];
                if (v is int) PlayerPrefs.SetInt((string)keyValues[i], (int)v);
                else PlayerPrefs.SetString((string)keyValues[i], (string)v);
            }
            PlayerPrefs.Save();
            return path;
        }

        public Player Tutorial()
        {
            return Do("press Next", "press Next", "press HintOK");
        }

        // Turns on the spot by the given degrees (right is positive), at the joystick's full turn.
        public Player Turn(float degrees)
        {
            return Do("move " + System.Math.Sign(degrees) + " 0", "wait " + (System.Math.Abs(degrees) / 70f).ToString(System.Globalization.CultureInfo.InvariantCulture), "move 0 0");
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

        public static CTRL.Controller Me { get { return Find<CTRL.Controller>(); } }

        public static CTRL.Charactor Enemy(string name = "long0")
        {
            Vector3 me = Me.transform.position;
            return UnityEngine.Object.FindObjectsOfType<CTRL.Charactor>().Where(c => c.name.StartsWith(name) && c.CompareTag("Enemy"))
                .OrderBy(c => Vector3.Distance(c.transform.position, me)).FirstOrDefault();
        }

        // Test arrangement: puts the enemy the given distance in front of the player.
        public static CTRL.Charactor PlaceAhead(CTRL.Charactor enemy, float distance)
        {
            enemy.transform.position = Me.transform.position + Me.transform.forward * distance;
            return enemy;
        }

        // Bites the enemy in front until it dies.
        public Player KillAhead(CTRL.Charactor enemy)
        {
            for (int i = 0; i < 20 && !enemy.IsDeath; i++)
            {
                PlaceAhead(enemy, 2.5f);
                Do("press Attack", "wait 1.1");
            }
            Assert.True(enemy.IsDeath);
            return this;
        }

        public static T Find<T>(Func<T, bool> match = null) where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(match ?? (t => true));
        }
    }
}
