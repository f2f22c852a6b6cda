using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does the engine's part: builds the content, starts the engine stand-in from Bootstrap and scene 0,
    /// then plays the game with the commands read from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
            Console.WriteLine(Engine.QuitRequested ? "The application quit." : "The host ends.");
        }

        /// <summary>
        /// Registers the content, starts the engine stand-in and runs until the startup game mode has
        /// opened the menu, as the engine would before anyone types.
        /// </summary>
        public static void Start()
        {
            Content.Register();
            Engine.Start();
            Engine.Wait(0.1f);
        }
    }
}
