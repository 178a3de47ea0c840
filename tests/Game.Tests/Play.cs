/*
 * Shared test harness: it optionally swaps in an empty save folder, sends engine output to a list,
 * seeds the random source and hands scenes and text commands to the host. Tests call Start, then
 * Do, then read Output or Find. Parallel test runs are turned off for the assembly because this
 * state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Runs the host program's scenes and commands in the one engine world.</summary>
    public static class Play
    {
        public static readonly List<string> Output = new List<string>();

        /// <summary>A fresh save folder, so each test starts with no saved progress.</summary>
        public static void Fresh()
        {
            // A new GUID folder per call keeps saves from earlier tests out of view.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString());
            PlayerPrefs.Reload();
        }

        public static void Start(string scene, bool fresh = true)
        {
            // Pass false after seeding prefs yourself, or Fresh would replace the seeded save.
            if (fresh)
            {
                Fresh();
            }
            // Cleared before rerouting, so Output holds only lines from this start.
            Output.Clear();
            Engine.Output = Output.Add;
            // A fixed seed of 1 makes random engine results repeat between runs.
            UnityEngine.Random.source = new System.Random(1);
            Host.Start(scene);
        }

        public static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                Host.Do(c);
            }
        }

        public static bool Printed(string line) => Output.Contains(line);

        /// <summary>
        /// Returns the first object with that name; First throws when none matches.
        /// </summary>
        public static GameObject Find(string name) => Engine.AllObjects().First(g => g.name == name);
    }
}
