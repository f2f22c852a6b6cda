/*
 * Turns one typed line into an action on the running game. Key commands press or release keys on
 * the current keyboard and call Engine.Step after each change, click fires a named on-screen
 * button, wait lets time pass, and look prints a text picture of the game. Run is called once per
 * input line, and its return value decides whether reading goes on: an explicit quit ends it, and
 * so does a quit the engine reports after any other command. Click and Look search the live scene,
 * so they see only what is loaded and active at that moment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Entities.ItemSystem;
using Entities.Player.Interaction;
using Fragment.Core.WindowSystem;
using Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The host's typed commands: press, release, tap, click, wait, look and quit.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Only these names pass the when guards of press, release and tap; any other key, such as
        /// "q", falls through to the help text.
        /// </summary>
        private static readonly HashSet<string> KEYS = new HashSet<string>
        {
            "w", "a", "s", "d", "e", "space", "tab", "1", "2", "3", "4", "5", "6", "7", "8", "9"
        };

        /// <summary>
        /// Runs one command line; false once the host should end.
        /// </summary>
        public static bool Run(string line)
        {
            // Runs of spaces collapse, so "  tap   e " gives the two words "tap" and "e".
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                // A blank line does nothing and keeps the host reading.
                return true;
            }
            // Lowercased so that "TAP E" still matches the key set; click reads words[1] unchanged
            // because button names are compared with their case.
            string argument = words.Length > 1 ? words[1].ToLowerInvariant() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "press" when KEYS.Contains(argument):
                    Keyboard.current.Press(argument);
                    Engine.Step();
                    break;
                case "release" when KEYS.Contains(argument):
                    Keyboard.current.Release(argument);
                    Engine.Step();
                    break;
                // The press and the release each get their own Engine.Step, so they land in
                // separate steps instead of cancelling out inside one.
                case "tap" when KEYS.Contains(argument):
                    Keyboard.current.Press(argument);
                    Engine.Step();
                    Keyboard.current.Release(argument);
                    Engine.Step();
                    break;
                case "click" when words.Length > 1:
                    Click(words[1]);
                    break;
                // Parsed with the invariant culture, so "0.5" works, while "0,5" fails the guard
                // and prints the help text.
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Engine.Wait(seconds);
                    break;
                case "look":
                    Console.Write(Look());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Commands: press KEY, release KEY, tap KEY (KEY: w a s d e space tab 1..9), click NAME, wait SECONDS, look, quit");
                    break;
            }
            // Even after a command that succeeded, the loop ends once the engine reports that
            // quitting was requested.
            return !Engine.QuitRequested;
        }

        private static void Click(string name)
        {
            // FindObjectsOfType skips inactive objects, and the name match is exact and
            // case-sensitive, so "click play" misses a button named Play; when several buttons
            // share a name, the first one found wins.
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
            if (button == null)
            {
                Console.WriteLine($"There is no active button named {name}.");
            }
            else if (!button.IsInteractable())
            {
                // IsInteractable is false when the button's own interactable flag is off or an
                // enclosing CanvasGroup blocks interaction.
                Console.WriteLine($"The button {name} can't be clicked now.");
            }
            else
            {
                // The onClick listeners are called directly, with no pointer event, so only they
                // run.
                button.onClick.Invoke();
                // Frames for what the click starts, such as a scene load, to show.
                Engine.Wait(0.1f);
            }
        }

        /// <summary>
        /// The screen: loaded scenes, open windows, what every active object shows, the player and the items.
        /// </summary>
        public static string Look()
        {
            var screen = new System.Text.StringBuilder();
            // A scene is marked active by comparing build indices, so with scenes 2 and 3 loaded
            // and 3 active, this prints "Player, World (active)".
            IEnumerable<string> scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt)
                .Select(s => s.buildIndex == SceneManager.GetActiveScene().buildIndex ? s.name + " (active)" : s.name);
            screen.AppendLine("Scenes: " + string.Join(", ", scenes));
            screen.AppendLine("Windows: " + string.Join(", ", Object.FindObjectsOfType<AWindowController>().Select(w => w.gameObject.name)));
            // Every component on every active object is visited; only the four kinds below produce
            // a line, and all others map to null and are skipped.
            foreach (Component shown in Object.FindObjectsOfType<Component>())
            {
                string what = shown switch
                {
                    TMP_Text text => $"text \"{text.text}\"",
                    Image image => $"image {image.color} fill {image.fillAmount:0.00}",
                    CanvasGroup group => $"alpha {group.alpha:0.00}",
                    Billboard _ => $"faces {shown.transform.forward}",
                    _ => null
                };
                if (what != null)
                {
                    // Each line gives the full path, for example "
                    // Fabricator/Display/ProgressBar: image RGBA(...) fill 0.00".
                    screen.AppendLine($"  {Path(shown.transform)}: {what}");
                }
            }
            foreach (PlayerPickupController player in Object.FindObjectsOfType<PlayerPickupController>())
            {
                PhysicalItem held = player.CurrentlyHeldItem;
                screen.AppendLine($"Player at {player.transform.position}, holding {(held == null ? "nothing" : held.ItemDefinition.Name)}");
            }
            // Inactive items are not found, so the list holds only items that are active in the
            // world.
            foreach (PhysicalItem item in Object.FindObjectsOfType<PhysicalItem>())
            {
                screen.AppendLine($"Item {item.ItemDefinition?.Name} at {item.transform.position}");
            }
            return screen.ToString();
        }

        private static string Path(Transform transform)
        {
            // Recurses up to the root and builds the path from the top down, so a Countdown under
            // WarmupView under RoundUI gives "RoundUI/WarmupView/Countdown".
            return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
        }
    }
}
