using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The engine stand-in is one static world: each test starts from a fresh one.
    /// </summary>
    public static class World
    {
        public static List<(LogType type, string text)> Logs { get; private set; }

        /// <summary>
        /// An empty world that records the logs.
        /// </summary>
        public static void Fresh()
        {
            Engine.Reset();
            Logs = new List<(LogType, string)>();
            Application.logMessageReceived += (text, stack, type) => Logs.Add((type, text));
        }

        /// <summary>
        /// The host started as a user starts it: content, Bootstrap, scene 0, the main menu.
        /// </summary>
        public static void StartHost()
        {
            Fresh();
            Program.Start();
        }

        /// <summary>
        /// Runs host commands, as typed.
        /// </summary>
        public static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Commands.Run(command);
            }
        }

        public static T Find<T>(string name = null) where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.gameObject.name == name);
        }

        public static bool Logged(LogType type, string text) => Logs.Any(l => l.type == type && l.text.Contains(text));

        public static void AssertNoExceptions() => Assert.DoesNotContain(Logs, l => l.type == LogType.Exception || l.type == LogType.Error);
    }
}
