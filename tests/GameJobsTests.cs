/*
 * Plays the game end to end through the host. Each test starts it with World.StartHost, directly
 * or through Play or Round, and drives it with scripted World.Run steps such as "click Play",
 * "press d", "tap space" and "wait 0.5". It then reads the result back from scene names, open
 * window names, item positions and UI objects found by hierarchy path. The static helpers are
 * internal, so other test classes in the assembly can call them. Play reaches the pre-round state,
 * Round continues into a running round, Hand gives the player any item directly, and ToTrash walks
 * to one spawned piece of trash and picks it up. Every test ends with World.AssertNoExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Entities.Gameplay.Rounds;
using Entities.ItemSystem;
using Entities.Player.Interaction;
using Fragment.Core;
using Fragment.Core.WindowSystem;
using Host;
using Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameJobsTests
    {
        /// <summary>
        /// These are looked up afresh on each access, so they reflect the state after the latest
        /// World.Run.
        /// </summary>
        internal static PlayerPickupController Player => World.Find<PlayerPickupController>();
        internal static RoundManager Rounds => Kernel.Service<RoundManager>();
        internal static PhysicalItem[] Items => Object.FindObjectsOfType<PhysicalItem>();
        /// <summary>
        /// Comma-joined names of every live window controller, compared as exact strings such as
        /// "MainMenu(Clone),ConfirmDialog(Clone)", so order matters; an empty string means no
        /// window is open.
        /// </summary>
        internal static string Windows => string.Join(",", Object.FindObjectsOfType<AWindowController>().Select(w => w.name));
        /// <summary>
        /// Names of all loaded scenes in index order, for example "Player,World" once a game is
        /// running.
        /// </summary>
        internal static string Scenes => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
        /// <summary>
        /// Checks the object's own active flag, not whether its parents are active.
        /// </summary>
        internal static bool On(string path) => Get(path).activeSelf;
        internal static string Text(string path) => Get(path).GetComponent<TMP_Text>().text;
        internal static float Alpha(string path) => Get(path).GetComponent<CanvasGroup>().alpha;
        internal static Image Img(string path) => Get(path).GetComponent<Image>();

        /// <summary>
        /// Walks every root's subtree, parents first, and returns the first object whose full
        /// slash-separated path ends with "/" plus path. The leading slash keeps "Countdown" from
        /// matching "XCountdown", and a longer path such as "RoundView/Countdown" picks out one of
        /// several objects with the same name. No match makes First throw
        /// InvalidOperationException.
        /// </summary>
        internal static GameObject Get(string path)
        {
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(All)
                .First(t => ("/" + Path(t)).EndsWith("/" + path)).gameObject;
        }

        /// <summary>
        /// Depth-first in pre-order: a transform comes before its children, which follow in
        /// child-index order.
        /// </summary>
        private static IEnumerable<Transform> All(Transform t) => Enumerable.Range(0, t.childCount).SelectMany(i => All(t.GetChild(i))).Prepend(t);

        /// <summary>
        /// Builds the path from the root down, for example "Player/Visual".
        /// </summary>
        private static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        internal static void Play()
        {
            World.StartHost();
            World.Run("click Play");
        }

        /// <summary>
        /// Space starts the warmup, and 3.1 s carries past its end, so the round is running and its
        /// trash has spawned.
        /// </summary>
        internal static void Round()
        {
            Play();
            World.Run("tap space", "wait 3.1");
        }

        /// <summary>
        /// Spawns the item at the player's position and calls PickupItem directly, with no walking
        /// or key press.
        /// </summary>
        internal static PhysicalItem Hand(AItemDefinition definition)
        {
            PhysicalItem item = Kernel.Service<ItemManager>().SpawnItem(definition);
            item.transform.position = Player.transform.position;
            Player.PickupItem(item);
            return item;
        }

        /// <summary>
        /// Holds d and w together for 0.6 s, releases both and taps space;
        /// PickUpHoldsTheItemAndSpaceThrowsIt shows that this picks up the trash spawned at (2, 0,
        /// 2).
        /// </summary>
        internal static void ToTrash() => World.Run("press d", "press w", "wait 0.6", "release d", "release w", "tap space");

        [Fact]
        public void StartMakesTheKernelAndOpensTheMenu()
        {
            World.StartHost();
            Kernel kernel = World.Find<Kernel>();
            Assert.Equal("Kernel", kernel.name);
            // Each of these five services must log its registration.
            foreach (string service in new[] { "WindowManager", "InputManager", "ItemManager", "SceneLoader", "GameModeManager" })
            {
                Assert.True(World.Logged(LogType.Log, $"Service {service} registered"));
            }
            Assert.Equal("MainMenu(Clone)", Windows);
            World.Run("click Play");
            // Loading the game scenes must keep the same single Kernel.
            Assert.Same(kernel, Object.FindObjectsOfType<Kernel>().Single());
            World.AssertNoExceptions();
        }

        [Fact]
        public void MainMenuShowsTheVersionAndPlays()
        {
            World.StartHost();
            // The menu shows Application.version in the Version text.
            Assert.Equal(Application.version, Text("Version"));
            World.Run("click Play");
            // After Play no window remains, and the Player and World scenes are loaded in that
            // order.
            Assert.Equal("", Windows);
            Assert.Equal("Player,World", Scenes);
            World.AssertNoExceptions();
        }

        [Fact]
        public void ConfirmDialogCancelsOrQuits()
        {
            World.StartHost();
            World.Run("click Quit");
            Assert.Equal("MainMenu(Clone),ConfirmDialog(Clone)", Windows);
            World.Run("click Cancel");
            Assert.Equal("MainMenu(Clone)", Windows);
            // Cancel closes only the dialog and requests no quit; Confirm sets
            // Engine.QuitRequested.
            Assert.False(Engine.QuitRequested);
            World.Run("click Quit", "click Confirm");
            Assert.True(Engine.QuitRequested);
            World.AssertNoExceptions();
        }

        [Fact]
        public void NormalModeLoadsPlayerAndWorld()
        {
            World.StartHost();
            World.Find<Button>("Play").onClick.Invoke();
            // After one step only Player is loaded and the loading screen is showing. 0.1 s later
            // World is loaded too and made active, the loading screen is hidden and the pre-round
            // view is up.
            Engine.Step();
            Assert.Equal("Player", Scenes);
            Assert.True(On("LoadingScreen/Container"));
            World.Run("wait 0.1");
            Assert.Equal("Player,World", Scenes);
            Assert.Equal("World", SceneManager.GetActiveScene().name);
            Assert.False(On("LoadingScreen/Container"));
            Assert.True(On("PreRoundView"));
            Assert.False(On("WarmupView"));
            World.AssertNoExceptions();
        }

        [Fact]
        public void RoundRunsWarmupRoundAndEnd()
        {
            Play();
            // 0.7 s after space the warmup shows 3. At 3.1 s it has given way to the round view
            // and its OnStart object, which is gone 1 s later.
            World.Run("tap space", "wait 0.7");
            Assert.False(On("PreRoundView"));
            Assert.True(On("WarmupView"));
            Assert.Equal("3", Text("WarmupView/Countdown"));
            World.Run("wait 2.4");
            Assert.False(On("WarmupView"));
            Assert.True(On("RoundView"));
            Assert.True(On("OnStart"));
            World.Run("wait 1");
            Assert.False(On("OnStart"));
            World.Run("wait 0.6");
            // 1.6 s into the round the countdown reads 29; 28.4 s more, 30 s in all, brings
            // PostRoundView and OnEnd.
            Assert.Equal("29", Text("RoundView/Countdown"));
            World.Run("wait 28.4");
            Assert.True(On("PostRoundView"));
            Assert.True(On("OnEnd"));
            // No window is open while OnEnd shows; once OnEnd hides 1 s later, the PostRound
            // window opens.
            Assert.Equal("", Windows);
            World.Run("wait 1");
            Assert.False(On("OnEnd"));
            Assert.Equal("PostRound(Clone)", Windows);
            World.AssertNoExceptions();
        }

        [Fact]
        public void PostRoundCountsTheScoreThenGoesToMenu()
        {
            Round();
            // A Robot and a Gear score 13 together; CollectorTakesAProductForTheScore gives 7 for
            // the Robot alone.
            Rounds.CollectProduct(Content.Robot);
            Rounds.CollectProduct(Content.Gear);
            Rounds.StopRound();
            // Clicking Menu 1.1 s after the stop, while the score is still counting up between 1
            // and 12, leaves the PostRound window open. 1.5 s later the score reads 13, the
            // buttons are fully shown, and Menu returns to the Menu scene and the main menu.
            World.Run("wait 1.1", "click Menu");
            Assert.Equal("PostRound(Clone)", Windows);
            Assert.InRange(int.Parse(Text("Score")), 1, 12);
            World.Run("wait 1.5");
            Assert.Equal("13", Text("Score"));
            Assert.Equal(1f, Alpha("Buttons"));
            World.Run("click Menu");
            Assert.Equal("Menu", Scenes);
            Assert.Equal("MainMenu(Clone)", Windows);
            World.AssertNoExceptions();
        }

        [Fact]
        public void MovementMovesAndTurnsThePlayer()
        {
            Round();
            World.Run("press d", "wait 0.5", "release d");
            Vector3 position = Player.transform.position;
            // Half a second of d moves the player more than 0.8 along +x with z exactly 0, and
            // turns its Visual child to a yaw near 90 degrees.
            Assert.True(position.x > 0.8f && position.z == 0, position.ToString());
            Assert.InRange(Get("Player/Visual").transform.eulerAngles.y, 85f, 95f);
            World.AssertNoExceptions();
        }

        [Fact]
        public void RoundStartSpawnsTrashAtEachPoint()
        {
            Play();
            // No items exist 2.9 s after space. By 3.1 s trash stands on six distinct points with
            // y 0, z of plus or minus 2 and x of 0 or plus or minus 2: 3 x values by 2 z values.
            // Each item is a Can or a Bottle.
            World.Run("tap space", "wait 2.9");
            Assert.Empty(Items);
            World.Run("wait 0.2");
            Assert.Equal(6, Items.Select(i => i.transform.position).Where(p => p.y == 0 && Mathf.Abs(p.z) == 2 && (p.x == 0 || Mathf.Abs(p.x) == 2)).Distinct().Count());
            Assert.All(Items, i => Assert.True(i.ItemDefinition == Content.Can || i.ItemDefinition == Content.Bottle));
            World.AssertNoExceptions();
        }

        [Fact]
        public void PickUpHoldsTheItemAndSpaceThrowsIt()
        {
            Round();
            PhysicalItem item = Items.Single(i => i.transform.position == new Vector3(2, 0, 2));
            // With nothing in reach, space picks nothing up.
            World.Run("tap space");
            Assert.Null(Player.CurrentlyHeldItem);
            ToTrash();
            // 0.02 s after the pick-up the item is still more than 0.1 from HoldPoint; at 0.3 s it
            // is held within 0.05, so it travels there over time.
            World.Run("wait 0.02");
            Assert.True((item.transform.position - Get("HoldPoint").transform.position).magnitude > 0.1f);
            World.Run("wait 0.28");
            Assert.Same(item, Player.CurrentlyHeldItem);
            Assert.True((item.transform.position - Get("HoldPoint").transform.position).magnitude < 0.05f);
            float x = item.transform.position.x;
            // Throwing while a is held sends the item more than 3 units toward -x within 1.5 s,
            // and it comes to rest at y 0.
            World.Run("press a", "tap space", "release a", "wait 1.5");
            Assert.Null(Player.CurrentlyHeldItem);
            Assert.True(item.transform.position.x < x - 3 && item.transform.position.y == 0, item.transform.position.ToString());
            World.AssertNoExceptions();
        }

        [Fact]
        public void RecyclerTurnsItsTrashIntoMaterial()
        {
            Round();
            ToTrash();
            // The recycler to visit depends on the trash. After 0.4 s on s, a Can goes right (d
            // for 0.4 s) to the metal recycler, and a Bottle goes left (a for 1.4 s) to the
            // plastic one.
            bool metal = Player.CurrentlyHeldItem.ItemDefinition == Content.Can;
            string key = metal ? "d" : "a", display = (metal ? "Metal" : "Plastic") + "Recycler/Display";
            World.Run("press s", "wait 0.4", "release s", "press " + key, metal ? "wait 0.4" : "wait 1.4", "release " + key, "tap space", "wait 1");
            Assert.Null(Player.CurrentlyHeldItem);
            // 1 s after the trash goes in, the display is fully visible with a green bar about
            // half full. 1.1 s later space collects the matching material, and the display is
            // hidden again.
            Assert.Equal(1f, Alpha(display));
            Assert.Equal(Color.green, Img(display + "/ProgressBar").color);
            Assert.InRange(Img(display + "/ProgressBar").fillAmount, 0.4f, 0.6f);
            World.Run("wait 1.1", "tap space", "wait 0.4");
            Assert.Equal(metal ? Content.Metal : Content.Plastic, Player.CurrentlyHeldItem.ItemDefinition);
            Assert.Equal(0f, Alpha(display));
            World.AssertNoExceptions();
        }

        [Fact]
        public void FabricatorMakesAProductFromItsRecipe()
        {
            Round();
            // Walks forward to the fabricator, then hands over and drops in one Metal and two
            // Plastic.
            World.Run("press w", "wait 1", "release w", "wait 0.5");
            foreach (MaterialDefinition material in new[] { Content.Metal, Content.Plastic, Content.Plastic })
            {
                Hand(material);
                World.Run("tap space");
            }
            World.Run("wait 0.4");
            Assert.Null(Player.CurrentlyHeldItem);
            // The ingredient slots show the colours as Plastic, Plastic, Metal, not in the
            // Metal-first order in which they went in.
            Assert.Equal(new[] { Content.Plastic.Color, Content.Plastic.Color, Content.Metal.Color }, new[] { 1, 2, 3 }.Select(i => Img("Ingredient" + i).color));
            Assert.Equal(1f, Alpha("Fabricator/Display/Ready"));
            Assert.True(On("Correct"));
            // Pressing e starts the build, which is about half done after 1 s; 1.1 s later a Robot
            // stands at (0, 0, 3).
            World.Run("tap e", "wait 1");
            Assert.Equal(1f, Alpha("Fabricator/Display/Progress"));
            Assert.InRange(Img("Progress/ProgressBar").fillAmount, 0.4f, 0.6f);
            World.Run("wait 1.1");
            Assert.Contains(Items, i => i.ItemDefinition == Content.Robot && i.transform.position == new Vector3(0, 0, 3));
            World.AssertNoExceptions();
        }

        [Fact]
        public void CollectorTakesAProductForTheScore()
        {
            Round();
            // Walks back to the collector. A Robot dropped there leaves the hand, is no longer a
            // live item, and scores 7.
            World.Run("press s", "wait 1", "release s", "wait 0.5");
            PhysicalItem robot = Hand(Content.Robot);
            World.Run("tap space");
            Assert.Null(Player.CurrentlyHeldItem);
            Assert.DoesNotContain(robot, Items);
            Rounds.StopRound();
            World.Run("wait 3");
            Assert.Equal("7", Text("Score"));
            World.AssertNoExceptions();
        }

        [Fact]
        public void BlueprintsShowWhileTabIsHeld()
        {
            Play();
            // The Blueprints object is active only while tab is held, and this already works in
            // the pre-round state.
            World.Run("press tab");
            Assert.True(On("Blueprints"));
            World.Run("release tab");
            Assert.False(On("Blueprints"));
            World.AssertNoExceptions();
        }

        [Fact]
        public void ANewRoundReturnsAllItemsToThePool()
        {
            Round();
            HashSet<PhysicalItem> first = Items.ToHashSet();
            ToTrash();
            Assert.NotNull(Player.CurrentlyHeldItem);
            Rounds.CollectProduct(Content.Gear);
            Rounds.StopRound();
            World.Run("wait 2.5", "click Retry");
            Assert.Equal("", Windows);
            Assert.True(On("PreRoundView"));
            // Retry puts the player back at the origin, empties the hand and removes every item.
            Assert.True(Player.transform.position == Vector3.zero);
            Assert.Empty(Items);
            Assert.Null(Player.CurrentlyHeldItem);
            World.Run("tap space", "wait 3.1");
            Assert.Equal(6, Items.Length);
            // The six items of the next round are all objects from the first round's set, so items
            // are reused.
            Assert.Subset(first, Items.ToHashSet());
            Rounds.StopRound();
            World.Run("wait 3");
            // The score starts again from 0, even though a Gear was collected in the previous
            // round.
            Assert.Equal("0", Text("Score"));
            World.AssertNoExceptions();
        }

        [Fact]
        public void DisplaysFaceTheCamera()
        {
            Play();
            Vector3 back = -Camera.main.transform.forward;
            // Three Billboard objects must face straight away from the camera, with their forward
            // equal to the camera's backward.
            Assert.Equal(3, Object.FindObjectsOfType<Billboard>().Count(b => b.transform.forward == back));
            World.AssertNoExceptions();
        }

        [Fact]
        public void StopRoundEndsTheRoundEarly()
        {
            Round();
            World.Run("wait 1");
            Rounds.StopRound();
            // StopRound shows PostRoundView and OnEnd within 0.02 s, and the round countdown then
            // stays at the value it had.
            World.Run("wait 0.02");
            Assert.True(On("PostRoundView"));
            Assert.True(On("OnEnd"));
            string left = Text("RoundView/Countdown");
            World.Run("wait 1");
            Assert.Equal("PostRound(Clone)", Windows);
            Assert.Equal(left, Text("RoundView/Countdown"));
            World.AssertNoExceptions();
        }
    }
}
