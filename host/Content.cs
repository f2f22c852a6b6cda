/*
 * Builds in code every definition asset, prefab and scene object the game uses, and registers them
 * with Engine. Register has to run first. It creates the item, provider, window and game-mode
 * definitions, fills in each window's prefab once the modes that prefab refers to exist, and hands
 * Engine one Kernel prefab builder and one builder for each scene index. Scene builders are passed
 * as delegates, so they run whenever Engine calls them and read the definitions that Register
 * stored in the static properties. All wiring goes through Set, which writes serialized members by
 * name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using Entities.Blueprints;
using Entities.ConfirmDialog;
using Entities.Fabrication;
using Entities.Gameplay.GameModes.Controllers;
using Entities.Gameplay.GameModes.Handlers;
using Entities.Gameplay.Rounds;
using Entities.Input;
using Entities.ItemSystem;
using Entities.LoadingScreen;
using Entities.MainMenu;
using Entities.Player;
using Entities.Player.Interaction;
using Entities.Player.States;
using Entities.Recyclation;
using Entities.UI.Components;
using Entities.Visual;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.SceneLoader;
using Fragment.Core.WindowSystem;
using Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the engine's scene, prefab and asset files would hold, built in code: the Kernel prefab in
    /// Resources, the windows, the game modes, the item definitions and scenes 0 to 3 by build index.
    /// </summary>
    public static class Content
    {
        /// <summary>
        /// These layers feed the masks below: the item throw mask is 1 &lt;&lt; 7 = 128, and the
        /// player's detection mask is 64 | 128 = 192.
        /// </summary>
        public const int ITEM_LAYER    = 6;
        public const int STATION_LAYER = 7;

        /// <summary>
        /// The stations sit four units out from the origin along the x and z axes; SpawnSource
        /// places each station's output at 0.75 of its position.
        /// </summary>
        public static readonly Vector3 METAL_RECYCLER   = new Vector3(4, 0, 0);
        public static readonly Vector3 PLASTIC_RECYCLER = new Vector3(-4, 0, 0);
        public static readonly Vector3 FABRICATOR       = new Vector3(0, 0, 4);
        public static readonly Vector3 COLLECTOR        = new Vector3(0, 0, -4);

        /// <summary>
        /// Register sets these, and WorldScene reads Metal and Plastic when the World scene is
        /// built, so Register has to run before that builder is called.
        /// </summary>
        public static MaterialDefinition Metal   { get; private set; }
        public static MaterialDefinition Plastic { get; private set; }
        public static TrashDefinition    Can     { get; private set; }
        public static TrashDefinition    Bottle  { get; private set; }
        public static ProductDefinition  Robot   { get; private set; }
        public static ProductDefinition  Gear    { get; private set; }

        /// <summary>
        /// Registers the Kernel resource and the scenes with the engine stand-in.
        /// </summary>
        public static void Register()
        {
            // The materials come first because the trash definitions, the recipes and the
            // providers all hold references to them; Robot's recipe lists Plastic twice, for three
            // entries in all.
            Metal   = Asset<MaterialDefinition>("Metal", ("_Value", 3), ("_Color", new Color(0.6f, 0.6f, 0.65f)));
            Plastic = Asset<MaterialDefinition>("Plastic", ("_Value", 2), ("_Color", new Color(0.2f, 0.4f, 1f)));
            Can     = Asset<TrashDefinition>("Can", ("_ResultMaterial", Metal));
            Bottle  = Asset<TrashDefinition>("Bottle", ("_ResultMaterial", Plastic));
            Robot   = Asset<ProductDefinition>("Robot", ("_Recipe", new List<MaterialDefinition> { Metal, Plastic, Plastic }), ("_FabricationTime", 2f));
            Gear    = Asset<ProductDefinition>("Gear", ("_Recipe", new List<MaterialDefinition> { Metal, Metal }), ("_FabricationTime", 1.5f));

            var trash    = Asset<TrashProvider>("TrashProvider", ("_Trash", new List<TrashDefinition> { Can, Bottle }));
            var products = Asset<ProductsProvider>("ProductsProvider", ("_Products", new List<ProductDefinition> { Robot, Gear }));

            // Window definitions start with no prefab because the menu and post-round prefabs
            // refer to game modes, and the main menu mode refers back to mainMenuWindow; the
            // prefabs are set below, once both sides exist. Only the confirm dialog gets priority
            // 1.
            var mainMenuWindow   = Asset<WindowDefinition>("MainMenuWindow", ("_Priority", 0));
            var confirmWindow    = Asset<WindowDefinition>("ConfirmDialogWindow", ("_Priority", 1));
            var postRoundWindow  = Asset<WindowDefinition>("PostRoundWindow", ("_Priority", 0));
            // The scene indices 1 and 2 match the RegisterScene calls for Menu and Player below.
            var mainMenuMode     = Asset<GameMode>("MainMenuMode", ("_Handler", Set(new MainMenuModeHandler(), ("_MainMenuWindow", mainMenuWindow), ("_MainMenuSceneIndex", 1))));
            var normalMode       = Asset<GameMode>("NormalMode", ("_Handler", Set(new NormalModeHandler(), ("_NormalModePlayerSceneIndex", 2))));

            // Only the AWindowController component of each built prefab is stored, since that is
            // the type the _WindowPrefab field takes.
            Set(mainMenuWindow, ("_WindowPrefab", Engine.BuildPrefab(() => MainMenu(confirmWindow, normalMode)).GetComponent<AWindowController>()));
            Set(confirmWindow, ("_WindowPrefab", Engine.BuildPrefab(ConfirmDialog).GetComponent<AWindowController>()));
            Set(postRoundWindow, ("_WindowPrefab", Engine.BuildPrefab(() => PostRound(mainMenuMode)).GetComponent<AWindowController>()));

            // Kernel is passed inside a lambda, so building the prefab captures mainMenuMode as
            // the startup mode; scene 0, Boot, builds nothing.
            Engine.RegisterResource("Kernel", Engine.BuildPrefab(() => Kernel(mainMenuMode)));
            Engine.RegisterScene(0, "Boot", () => { });
            Engine.RegisterScene(1, "Menu", () => Make("Menu Camera").AddComponent<Camera>());
            Engine.RegisterScene(2, "Player", () => PlayerScene(postRoundWindow));
            // Index 3 is the value given to NormalModeGameController as _GameplayWorldSceneIndex
            // in PlayerScene.
            Engine.RegisterScene(3, "World", () => WorldScene(trash, products));
        }

#region Prefabs

        /// <summary>
        /// Puts every service component on one root object: the windows' root, the item prefab's
        /// PhysicalItem and the loading screen controller are created first so that they can be
        /// passed in.
        /// </summary>
        private static GameObject Kernel(GameMode startupMode)
        {
            GameObject kernel = Make("Kernel");
            GameObject windows = Make("Windows", kernel);
            GameObject loading = Make("LoadingScreen", kernel);
            GameObject container = Make("Container", loading);
            Text(container, "Loading...");
            // The loading container starts inactive and the backdrop starts with alpha 0, so
            // neither covers the screen at first.
            container.SetActive(false);
            GameObject item = Engine.BuildPrefab(PhysicalItem);

            Add<Kernel>(kernel, ("_Backdrop", Add<CanvasGroup>(Make("Backdrop", kernel), ("alpha", 0f))));
            Add<WindowManager>(kernel, ("_WindowRootCanvas", windows.transform));
            Add<InputManager>(kernel);
            Add<ItemManager>(kernel, ("_PhysicalItemPrefab", item.GetComponent<PhysicalItem>()));
            Add<SceneLoader>(kernel, ("_LoadingScreen", Add<LoadingScreenController>(loading, ("_LoadingScreenContainer", container))));
            Add<GameModeManager>(kernel, ("_StartupGameMode", startupMode));
            return kernel;
        }

        /// <summary>
        /// Saved inactive: the pool's items wait out of the world until they are spawned.
        /// </summary>
        private static GameObject PhysicalItem()
        {
            GameObject item = Make("Item");
            // Items sit on layer 6, which the player's detection mask includes, while the throw
            // mask set below looks only at layer 7, the stations.
            item.layer = ITEM_LAYER;
            item.SetActive(false);
            Add<SphereCollider>(item, ("radius", 0.3f));
            Add<PhysicalItem>(item,
                ("_VisualDisplay", Add<VisualDisplay>(Make("Visual", item))),
                ("_ThrowInteractionRadius", 0.5f),
                ("_ThrowInteractionDistance", 0.6f),
                ("_ThrowInteractionMask", (LayerMask)(1 << STATION_LAYER)));
            return item;
        }

        private static GameObject MainMenu(WindowDefinition confirmWindow, GameMode playMode)
        {
            GameObject window = Make("MainMenu");
            // The Play, Settings and Quit objects carry these names, which is what the click
            // command matches.
            Add<MainMenuWindowController>(window,
                ("_PlayButton", Button(window, "Play")),
                ("_SettingsButton", Button(window, "Settings")),
                ("_QuitButton", Button(window, "Quit")),
                ("_VersionText", Text(Make("Version", window), "")),
                ("_ConfirmDialogWindow", confirmWindow),
                ("_PlayButtonGameMode", playMode));
            return window;
        }

        private static GameObject ConfirmDialog()
        {
            GameObject window = Make("ConfirmDialog");
            Text(Make("Question", window), "Are you sure?");
            Add<ConfirmDialogController>(window, ("_ConfirmButton", Button(window, "Confirm")), ("_CancelButton", Button(window, "Cancel")));
            return window;
        }

        private static GameObject PostRound(GameMode menuMode)
        {
            GameObject window = Make("PostRound");
            GameObject buttons = Make("Buttons", window);
            // Retry and Menu both sit under one object, so a single CanvasGroup covers both
            // buttons.
            Add<PostRoundWindowController>(window,
                ("_ScoreText", Text(Make("Score", window), "")),
                ("_ScoreTweenDuration", 1f),
                ("_ScoreTweenEase", Ease.OutCubic),
                ("_ButtonsTweenDuration", DefaultTweening.UI_TWEEN_DURATION),
                ("_ButtonsCanvasGroup", Add<CanvasGroup>(buttons)),
                ("_RetryButton", Button(buttons, "Retry")),
                ("_MenuMode", menuMode),
                ("_MenuButton", Button(buttons, "Menu")));
            return window;
        }

#endregion

#region Scenes

        private static void PlayerScene(WindowDefinition postRoundWindow)
        {
            // Ten units up and six back, a 60-degree pitch points the camera almost at the origin,
            // since atan(10/6) is about 59 degrees.
            GameObject camera = Make("Main Camera");
            camera.transform.position = new Vector3(0, 10, -6);
            camera.transform.eulerAngles = new Vector3(60, 0, 0);
            camera.AddComponent<Camera>();

            GameObject player = Make("Player");
            GameObject visual = Make("Visual", player);
            // As a child of Visual rather than Player, the hold point follows the visual
            // container's transform.
            GameObject hold = Make("HoldPoint", visual);
            hold.transform.localPosition = new Vector3(0, 1, 0.6f);
            GameObject detectionOrigin = Make("Detection", player);
            // The detection box is two units on each side, centred half a unit up, and its mask of
            // 192 sees both items and stations.
            detectionOrigin.transform.localPosition = new Vector3(0, 0.5f, 0);

            var movement = Add<PlayerMovementController>(player, ("_VisualContainer", visual.transform), ("_VisualSmoothing", 0.1f));
            var detection = Add<PlayerInteractionDetection>(player,
                ("_DetectionOrigin", detectionOrigin.transform),
                ("_DetectionSize", new Vector3(2f, 2f, 2f)),
                ("_DetectionLayerMask", (LayerMask)((1 << ITEM_LAYER) | (1 << STATION_LAYER))));
            var interaction = Add<PlayerInteractionController>(player, ("_InteractionDetection", detection));
            var pickup = Add<PlayerPickupController>(player,
                ("_InteractionDetection", detection),
                ("_PlayerMovementController", movement),
                ("_PickupTarget", hold.transform),
                ("_PickupDuration", 0.2f),
                ("_PickupEase", Ease.OutCubic),
                ("_ThrowForce", 6f),
                ("_ThrowUpForce", 0.5f));
            // The state and the state machine are plain objects made with new, so Set fills them
            // the same way it fills components.
            var defaultState = Set(new PlayerDefaultState(), ("_MovementController", movement), ("_InteractionController", interaction), ("_PickupController", pickup));
            var controller = Add<PlayerController>(player, ("_StateMachine", Set(new PlayerStateMachine(), ("_DefaultState", defaultState))));
            Set(player.GetComponent<PlayerPhysicsController>(), ("_MovementController", movement), ("_MovementSpeed", 40f), ("_Drag", 5f));

            GameObject round = Make("Round");
            var roundManager = Add<RoundManager>(round,
                ("_PlayerController", controller),
                ("_PlayerReset", Make("PlayerReset", round).transform),
                ("_RoundWarmupDuration", 3f),
                ("_RoundDuration", 30f),
                ("_PostRoundWindow", postRoundWindow));
            Add<NormalModeGameController>(round, ("_RoundManager", roundManager), ("_GameplayWorldSceneIndex", 3));

            GameObject ui = Make("RoundUI");
            GameObject onStart = Make("OnStart", ui);
            GameObject onEnd = Make("OnEnd", ui);
            Text(onStart, "Go!");
            Text(onEnd, "Time's up!");
            onStart.SetActive(false);
            onEnd.SetActive(false);
            // Kept in locals because their Countdown texts are created as children further down.
            GameObject warmupView = View(ui, "WarmupView", "Get ready");
            GameObject roundView = View(ui, "RoundView", "Round");
            Add<RoundUIController>(ui,
                ("_RoundManager", roundManager),
                ("_PreRoundView", View(ui, "PreRoundView", "Press Space to start")),
                ("_RoundWarmupView", warmupView),
                ("_RoundView", roundView),
                ("_PostRoundView", View(ui, "PostRoundView", "Round over")),
                ("_OnStart", onStart),
                ("_OnEnd", onEnd),
                ("_WarmupCountdown", Text(Make("Countdown", warmupView), "")),
                ("_RoundCountdown", Text(Make("Countdown", roundView), "")));

            GameObject blueprints = Make("Blueprints", ui);
            Text(blueprints, "Robot = Metal + Plastic + Plastic; Gear = Metal + Metal");
            // The blueprint text starts hidden; only BlueprintViewController is given it.
            blueprints.SetActive(false);
            Add<BlueprintViewController>(ui, ("_Blueprints", blueprints));
        }

        private static void WorldScene(TrashProvider trash, ProductsProvider products)
        {
            Recycler(Metal, METAL_RECYCLER);
            Recycler(Plastic, PLASTIC_RECYCLER);

            GameObject fabricator = Station("Fabricator", FABRICATOR);
            var fabricatorComponent = Add<Fabricator>(fabricator, ("_ProductsProvider", products), ("_SpawnSource", SpawnSource(fabricator)));
            GameObject display = Display(fabricator);
            GameObject ingredients = Make("Ingredients", display);
            // Three image slots, as many as the longest recipe, Robot, has ingredients.
            Image[] images = { Add<Image>(Make("Ingredient1", ingredients)), Add<Image>(Make("Ingredient2", ingredients)), Add<Image>(Make("Ingredient3", ingredients)) };
            GameObject progress = Make("Progress", display);
            GameObject ready = Make("Ready", display);
            GameObject correct = Make("Correct", ready);
            GameObject incorrect = Make("Incorrect", ready);
            Text(correct, "Correct recipe: press E");
            Text(incorrect, "Incorrect recipe");
            correct.SetActive(false);
            incorrect.SetActive(false);
            Add<FabricatorDisplay>(display,
                ("_LinkedFabricator", fabricatorComponent),
                ("_IngredientCanvasGroup", Add<CanvasGroup>(ingredients)),
                ("_IngredientsDisplay", Add<IngredientsDisplay>(ingredients, ("_IngredientImages", images))),
                ("_ProgressCanvasGroup", Add<CanvasGroup>(progress)),
                ("_ReadyCanvasGroup", Add<CanvasGroup>(ready)),
                ("_CorrectRecipe", correct),
                ("IncorrectRecipe", incorrect),
                ("_ProgressBar", ProgressBar(progress)),
                ("_FabricationColor", new Color(1f, 0.8f, 0f)));

            Add<ProductCollector>(Station("ProductCollector", COLLECTOR));

            GameObject spawner = Make("TrashSpawner");
            // Six points, three at z = 2 and three at z = -2, spread from x = -2 to 2; each gets
            // one trash item whenever a round starts.
            Vector3[] positions = { new Vector3(2, 0, 2), new Vector3(-2, 0, 2), new Vector3(0, 0, 2), new Vector3(2, 0, -2), new Vector3(-2, 0, -2), new Vector3(0, 0, -2) };
            Transform[] points = new Transform[positions.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Make("SpawnPoint" + (i + 1), spawner).transform;
                points[i].position = positions[i];
            }
            Add<TrashSpawner>(spawner, ("_TrashProvider", trash), ("_SpawnPoints", points));
        }

        private static void Recycler(MaterialDefinition material, Vector3 position)
        {
            GameObject recycler = Station(material.Name + "Recycler", position);
            var component = Add<Recycler>(recycler,
                ("_TargetMaterial", material),
                ("_RecycleTime", 2f),
                ("_BurnAfterTime", 5f),
                ("_SpawnSource", SpawnSource(recycler)));
            GameObject display = Display(recycler);
            Add<RecyclerDisplay>(display,
                ("_LinkedRecycler", component),
                ("_CanvasGroup", Add<CanvasGroup>(display)),
                ("_ProgressBar", ProgressBar(display)),
                ("_RecyclingColor", Color.green),
                ("_BurningColor", Color.red));
        }

        private static GameObject Station(string name, Vector3 position)
        {
            GameObject station = Make(name);
            station.layer = STATION_LAYER;
            station.transform.position = position;
            // Centred one unit up with a height of two, the box runs from the ground to y = 2, the
            // height where Display puts the station's display.
            Add<BoxCollider>(station, ("center", new Vector3(0, 1, 0)), ("size", new Vector3(1, 2, 1)));
            return station;
        }

        /// <summary>
        /// Where a station's output appears: on the side that faces the player's start.
        /// </summary>
        private static Transform SpawnSource(GameObject station)
        {
            Transform spawn = Make("SpawnSource", station).transform;
            // The station's world position is scaled toward the origin: the metal recycler at (4,
            // 0, 0) gets its output at (3, 0, 0).
            spawn.position = station.transform.position * 0.75f;
            return spawn;
        }

        private static GameObject Display(GameObject station)
        {
            GameObject display = Make("Display", station);
            // Two units up, at the top of the station's collider.
            display.transform.localPosition = new Vector3(0, 2, 0);
            Add<Billboard>(display, ("_Container", display.transform));
            return display;
        }

        private static ProgressBarController ProgressBar(GameObject parent)
        {
            GameObject bar = Make("ProgressBar", parent);
            // The fill starts at 0, so a bar shows empty until its display sets it.
            return Add<ProgressBarController>(bar, ("_FillImage", Add<Image>(bar, ("fillAmount", 0f))));
        }

#endregion

#region Building helpers

        private static GameObject Make(string name, GameObject parent = null) => Make(name, parent == null ? null : parent.transform);

        private static GameObject Make(string name, Transform parent)
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                // With worldPositionStays false, the child keeps its default local transform and
                // so starts at its parent's origin.
                gameObject.transform.SetParent(parent, false);
            }
            return gameObject;
        }

        private static GameObject View(GameObject parent, string name, string text)
        {
            GameObject view = Make(name, parent);
            Text(Make("Label", view), text);
            return view;
        }

        private static TMP_Text Text(GameObject gameObject, string text) => Add<TextMeshProUGUI>(gameObject, ("text", text));

        private static Button Button(GameObject parent, string name)
        {
            GameObject button = Make(name, parent);
            // The GameObject takes the given name and the label shows the same text, so what Look
            // prints matches what click expects.
            Text(Make("Label", button), name);
            return Add<Button>(button);
        }

        private static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            // Item definitions first get their name and a bare visual prefab of the same name; the
            // fields passed in are set after these, so they can replace them.
            if (asset is AItemDefinition)
            {
                Set(asset, ("_Name", name), ("_VisualPrefab", Engine.BuildPrefab(() => new GameObject(name))));
            }
            return Set(asset, fields);
        }

        private static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component
        {
            return Set(gameObject.AddComponent<T>(), fields);
        }

        /// <summary>
        /// Sets fields or properties by name, as the engine's serialized files would.
        /// </summary>
        private static T Set<T>(T target, params (string field, object value)[] fields)
        {
            // DeclaredOnly, together with the walk up the base types, reaches private fields
            // declared in base classes, such as _Name on an item definition, which a lookup on the
            // derived type would miss.
            const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach ((string name, object value) in fields)
            {
                Type type = target.GetType();
                while (type.GetField(name, FLAGS) == null && type.GetProperty(name, FLAGS) == null)
                {
                    // When no type in the chain declares the name, a MissingMemberException names
                    // the target type and the member.
                    type = type.BaseType ?? throw new MissingMemberException(target.GetType().Name, name);
                }
                FieldInfo field = type.GetField(name, FLAGS);
                // When a type declares both a field and a property of that name, the field is set.
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    type.GetProperty(name, FLAGS).SetValue(target, value);
                }
            }
            return target;
        }

#endregion
    }
}
