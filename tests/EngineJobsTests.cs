/*
 * Runs the engine host through start-up and several framework paths, then checks the resulting
 * objects, scenes and log lines. It covers kernel creation, opening and closing a window, the
 * order of game mode exit and scene loading, which game mode entry point runs for a given first
 * scene, the GlobalData instance and the loading screen container. Window and Handler are small
 * subclasses that record what the framework calls on them. Set writes private instance fields by
 * reflection, so a test can wire definitions and handlers without authored assets. Tests that need
 * a blank state call World.Fresh; the rest call World.StartHost.
 */
using System.Collections;
using Entities.LoadingScreen;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.WindowSystem;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class EngineJobsTests
    {
        /// <summary>
        /// Copies CurrentContext when opened and clears it when closed, so a test can see which
        /// context a window received and whether close ran; Close makes the protected CloseWindow
        /// callable from the test.
        /// </summary>
        private class Window : AWindowController
        {
            public object Context;

            protected override void OnOpenWindow() => Context = CurrentContext;

            protected override void OnCloseWindow() => Context = null;

            public void Close(object value) => CloseWindow(value);
        }

        private class Handler : AGameModeHandler
        {
            public string Calls;

            public override IEnumerator StartGameMode() => Call("start");

            public override IEnumerator StartGameModeAsOverride() => Call("override");

            public override IEnumerator ExitGameMode() => Call("exit");

            /// <summary>
            /// Because this is an iterator, Calls changes only when the coroutine is first
            /// advanced, not when the method is called; a single entry point leaves Calls equal to
            /// exactly its name.
            /// </summary>
            private IEnumerator Call(string name)
            {
                Calls += name;
                yield break;
            }
        }

        /// <summary>
        /// Looks up a non-public instance field on the object's runtime type and assigns it, then
        /// returns the same object so calls can nest as in GameModes_Startup; an unknown name, or a
        /// private field declared only on a base class, makes GetField return null and SetValue
        /// throw NullReferenceException.
        /// </summary>
        private static T Set<T>(T o, string field, object value)
        {
            o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);
            return o;
        }

        [Fact]
        public void Bootstrap_KernelOnce()
        {
            World.Fresh();
            Engine.Start();
            // Start before Content.Register must log an error mentioning the Kernel prefab; the
            // two starts after registration must together leave exactly one Kernel, named exactly
            // Kernel.
            Assert.True(World.Logged(LogType.Error, "Kernel prefab"));
            Content.Register();
            Engine.Start();
            Engine.Start();
            Assert.Equal("Kernel", Assert.Single(Object.FindObjectsOfType<Kernel>()).name);
        }

        [Fact]
        public void Windows_OpenClose()
        {
            World.StartHost();
            var manager = Kernel.Service<WindowManager>();
            // The definition's _WindowPrefab is a prefab built around the test Window, so
            // OpenWindow creates that subclass and the cast holds.
            var definition = Set(ScriptableObject.CreateInstance<WindowDefinition>(), "_WindowPrefab", Engine.BuildPrefab(() => new GameObject("w").AddComponent<Window>()));
            var window = (Window)manager.OpenWindow(definition, "context");
            Assert.Equal("context", window.Context);
            // The newly opened window must sit at child index 0 of its parent.
            Assert.Same(window.transform, window.transform.parent.GetChild(0));
            object closed = null;
            window.OnWindowClosed.AddListener(v => closed = v);
            window.Close("value");
            // The close value and the window's destruction are checked only after one Engine.Step;
            // window == null relies on Unity's equality override, under which a destroyed object
            // compares equal to null.
            Engine.Step();
            Assert.Equal("value", closed);
            Assert.True(window == null);
            // Closing a window that is already gone must log a warning containing "not in the
            // list" without throwing.
            manager.CloseWindow(window);
            Assert.True(World.Logged(LogType.Warning, "not in the list"));
        }

        [Fact]
        public void GameModes_ExitFirst()
        {
            World.StartHost();
            int closedIn = -1;
            // Records the active scene's build index whenever a window closes; expecting 1 after
            // Play means the menu window closes while build index 1 is still active, and build
            // index 2 is first in the scene list afterwards.
            Kernel.Service<WindowManager>().OnWindowClosed.AddListener(w => closedIn = SceneManager.GetActiveScene().buildIndex);
            World.Run("click Play", "wait 0.2");
            Assert.Equal(1, closedIn);
            Assert.Equal(2, SceneManager.GetSceneAt(0).buildIndex);
        }

        /// <summary>
        /// Starting at build index 0 must call StartGameMode and starting at 2 must call
        /// StartGameModeAsOverride, with Calls equal to that name alone, so neither exit nor the
        /// other entry point runs.
        /// </summary>
        [Theory]
        [InlineData(0, "start")]
        [InlineData(2, "override")]
        public void GameModes_Startup(int firstScene, string call)
        {
            World.Fresh();
            Content.Register();
            var handler = new Handler();
            // Gives the GameModeManager in the Kernel resource a startup GameMode whose _Handler
            // is the recording Handler; the inner Set returns the GameMode it filled.
            Set(Resources.Load<GameModeManager>("Kernel"), "_StartupGameMode", Set(ScriptableObject.CreateInstance<GameMode>(), "_Handler", handler));
            Engine.Start(firstScene);
            // The call is asserted after one Engine.Step, so the handler coroutine must have been
            // advanced by then.
            Engine.Step();
            Assert.Equal(call, handler.Calls);
        }

        [Fact]
        public void GlobalData_Instance()
        {
            World.Fresh();
            // Creating a GlobalData object must make that very object the Instance.
            Assert.Same(ScriptableObject.CreateInstance<GlobalData>(), GlobalData.Instance);
        }

        [Fact]
        public void LoadingScreen_SetVisible()
        {
            World.StartHost();
            var screen = World.Find<LoadingScreenController>();
            // SetVisible is checked through the activeSelf of the screen's first child.
            GameObject container = screen.transform.GetChild(0).gameObject;
            screen.SetVisible(true);
            Assert.True(container.activeSelf);
            screen.SetVisible(false);
            Assert.False(container.activeSelf);
        }
    }
}
