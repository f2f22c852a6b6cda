// Stand-in for the engine itself (the engine can't be had here): one static world that runs the
// scripts' messages, coroutines, scenes and frames as the engine does, without a renderer. The
// host and the tests drive it: register scenes and resources, Start, then Step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a headless world from one static state. Registered builders make each scene's objects.
    /// Each Step advances one fixed frame in the order FixedUpdate, physics, Update, coroutines,
    /// tweens, LateUpdate, then deferred destruction and scene loads. Awake, OnEnable, Start and
    /// OnDisable follow from each object's running state. Unlike Unity, time never follows real
    /// elapsed time, and the world moves only when Step or Wait is called.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly this long, and Time.deltaTime is set to it, whereas
        /// Unity's frame time follows real elapsed time.
        /// </summary>
        public const float FRAME_TIME = 0.02f;

        internal sealed class SceneData
        {
            public readonly int buildIndex;
            public readonly string name;
            public readonly List<Transform> rootTransforms = new List<Transform>();
            public bool loaded;
            public bool building;

            public SceneData(int buildIndex, string name)
            {
                this.buildIndex = buildIndex;
                this.name = name;
            }
        }

        private const BindingFlags INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(int index, LoadSceneMode mode, AsyncOperation operation)> pendingLoads = new();
        internal static SceneData activeScene;

        private static readonly Dictionary<int, (string name, Action build)> _sceneBuilders = new();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
        private static SceneData _dontDestroyScene = NewDontDestroyScene();
        private static SceneData _buildingScene;
        private static bool _buildingPrefab;

        /// <summary>
        /// Set by Application.Quit; no frame runs after it.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        internal static SceneData NewObjectScene => _buildingPrefab ? null : _buildingScene ?? activeScene ?? _dontDestroyScene;

#region Host calls

        /// <summary>
        /// Registers the builder of a scene: it makes the scene's objects in code, as the scene file would hold them.
        /// </summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => _sceneBuilders[buildIndex] = (name, build);

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>
        /// Objects made inside build are prefabs: in no scene, they get no messages until instantiated.
        /// </summary>
        public static T BuildPrefab<T>(Func<T> build)
        {
            bool wasBuilding = _buildingPrefab;
            _buildingPrefab = true;
            try
            {
                return build();
            }
            finally
            {
                _buildingPrefab = wasBuilding;
            }
        }

        /// <summary>
        /// Calls the [RuntimeInitializeOnLoadMethod(BeforeSceneLoad)] methods, then loads the first scene.
        /// </summary>
        public static void Start(int firstScene = 0)
        {
            Application.isPlaying = true;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Stubs")))
            {
                foreach (MethodInfo method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    // Only BeforeSceneLoad methods run here. Methods marked with any other load
                    // type, including the attribute's default AfterSceneLoad, are never called,
                    // though Unity calls them.
                    if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                    {
                        method.Invoke(null, null);
                    }
                }
            }
            LoadNow(firstScene, LoadSceneMode.Single);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Time.frameCount++;
                Time.time = Time.frameCount * FRAME_TIME;
                Time.deltaTime = FRAME_TIME;
                InputSystem.InputSystem.Update();
                RunStarts();
                // FixedUpdate and the physics step run exactly once per frame, where Unity runs
                // them zero or more times a frame to keep pace with fixed time.
                SendAll("FixedUpdate");
                Physics.Simulate(FRAME_TIME);
                RunStarts();
                SendAll("Update");
                RunCoroutines();
                DG.Tweening.DOTween.ManualUpdate(FRAME_TIME);
                SendAll("LateUpdate");
                EndFrame();
            }
        }

        public static void Wait(float seconds) => Step((int)Math.Round(seconds / FRAME_TIME));

        /// <summary>
        /// A fresh world: every object destroyed, scenes, resources, time, input and tweens cleared.
        /// </summary>
        public static void Reset()
        {
            foreach (SceneData scene in scenes.Append(_dontDestroyScene).ToList())
            {
                scene.rootTransforms.ToList().ForEach(root => DestroyNow(root.gameObject));
            }
            scenes.Clear();
            activeScene = null;
            _dontDestroyScene = NewDontDestroyScene();
            resources.Clear();
            _sceneBuilders.Clear();
            pendingLoads.Clear();
            _pendingDestroy.Clear();
            _pendingStart.Clear();
            Time.frameCount = 0;
            Time.time = 0;
            QuitRequested = false;
            Application.ClearLogHandlers();
            InputSystem.InputSystem.ResetAll();
            DG.Tweening.DOTween.KillAll();
        }

#endregion

#region Messages

        internal static bool IsRunning(GameObject gameObject)
        {
            SceneData scene = gameObject.Root.rootScene;
            return !gameObject.destroyed && gameObject.activeInHierarchy && scene != null && scene.loaded && !scene.building;
        }

        internal static void OnRunningChanged(GameObject gameObject, bool wasRunning)
        {
            bool running = IsRunning(gameObject);
            if (running && !wasRunning)
            {
                Activate(gameObject);
            }
            else if (!running && wasRunning)
            {
                Deactivate(gameObject);
            }
        }

        /// <summary>
        /// Sends Awake once, then OnEnable unless it already had one since it was last disabled.
        /// </summary>
        internal static void Sync(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.destroyed || !IsRunning(behaviour.gameObject))
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.enableSent)
            {
                behaviour.enableSent = true;
                Send(behaviour, "OnEnable");
                if (!behaviour.started)
                {
                    _pendingStart.Add(behaviour);
                }
            }
        }

        private static void Activate(GameObject gameObject)
        {
            gameObject.components.ToList().ForEach(Sync);
            foreach (Transform child in Children(gameObject))
            {
                if (IsRunning(child.gameObject))
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject gameObject)
        {
            gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(Disable);
            Children(gameObject).ForEach(child => Deactivate(child.gameObject));
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            behaviour.StopAllCoroutines();
            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Send(behaviour, "OnDisable");
            }
        }

        private static List<Transform> Children(GameObject gameObject)
        {
            return Enumerable.Range(0, gameObject.transform.childCount).Select(gameObject.transform.GetChild).ToList();
        }

        internal static void Send(Object target, string message)
        {
            Type type = target.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    method = t.GetMethod(message, INSTANCE | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in FindLive<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.enableSent)
                {
                    Send(behaviour, message);
                }
            }
        }

        private static void RunStarts()
        {
            while (_pendingStart.Count > 0)
            {
                List<MonoBehaviour> batch = _pendingStart.ToList();
                _pendingStart.Clear();
                foreach (MonoBehaviour behaviour in batch.Where(b => b.enableSent && !b.started))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// Live components of type T on active objects, the loaded scenes' first, in hierarchy order.
        /// </summary>
        internal static List<T> FindLive<T>()
        {
            var found = new List<T>();
            foreach (SceneData scene in scenes.Append(_dontDestroyScene).Where(s => s.loaded && !s.building).ToList())
            {
                scene.rootTransforms.ToList().ForEach(root => Collect(root.gameObject, found));
            }
            return found;
        }

        private static void Collect<T>(GameObject gameObject, List<T> found)
        {
            if (!gameObject.activeInHierarchy || gameObject.destroyed)
            {
                return;
            }
            found.AddRange(gameObject.components.Where(c => !c.destroyed).OfType<T>());
            Children(gameObject).ForEach(child => Collect(child.gameObject, found));
        }

#endregion

#region Coroutines

        private static void RunCoroutines()
        {
            foreach (MonoBehaviour behaviour in FindLive<MonoBehaviour>())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    if (!coroutine.done && coroutine.lastFrame != Time.frameCount)
                    {
                        Advance(coroutine);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the coroutine until its next yield that waits, resuming nested routines as they end.
        /// </summary>
        internal static void Advance(Coroutine coroutine)
        {
            coroutine.lastFrame = Time.frameCount;
            while (!coroutine.done)
            {
                if (coroutine.keepWaiting != null)
                {
                    if (coroutine.keepWaiting())
                    {
                        return;
                    }
                    coroutine.keepWaiting = null;
                }
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    coroutine.owner.StopCoroutine(coroutine);
                    return;
                }
                if (coroutine.done)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        coroutine.owner.StopCoroutine(coroutine);
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        float until = Time.time + wait.seconds;
                        coroutine.keepWaiting = () => Time.time < until;
                        return;
                    case AsyncOperation operation:
                        coroutine.keepWaiting = () => !operation.isDone;
                        break;
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        break;
                    default:
                        return;
                }
            }
        }

#endregion

#region Objects and scenes

        internal static void Destroy(Object target)
        {
            if (target != null && !_pendingDestroy.Contains(target))
            {
                _pendingDestroy.Add(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }
            switch (target)
            {
                case GameObject gameObject:
                    if (IsRunning(gameObject))
                    {
                        Deactivate(gameObject);
                    }
                    gameObject.transform.Detach();
                    Kill(gameObject);
                    break;
                case Component component:
                    if (component is MonoBehaviour behaviour)
                    {
                        Disable(behaviour);
                        if (behaviour.awoken)
                        {
                            Send(behaviour, "OnDestroy");
                        }
                    }
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                    break;
            }
        }

        private static void Kill(GameObject gameObject)
        {
            Children(gameObject).ForEach(child => Kill(child.gameObject));
            foreach (Component component in gameObject.components.ToList())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            gameObject.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject root = (target as GameObject ?? (target as Component)?.gameObject)?.Root;
            if (root == null || root.rootScene == null)
            {
                return;
            }
            root.transform.Detach();
            root.rootScene = _dontDestroyScene;
            _dontDestroyScene.rootTransforms.Add(root.transform);
        }

        private static SceneData NewDontDestroyScene() => new SceneData(-1, "DontDestroyOnLoad") { loaded = true };

        private static void EndFrame()
        {
            while (_pendingDestroy.Count > 0)
            {
                List<Object> batch = _pendingDestroy.ToList();
                _pendingDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            // Queued scene loads finish at the end of the frame that asked for them and mark their
            // AsyncOperation done at once, so a coroutine waiting on it resumes the next frame; in
            // Unity an asynchronous load can take several frames.
            List<(int index, LoadSceneMode mode, AsyncOperation operation)> loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach ((int index, LoadSceneMode mode, AsyncOperation operation) in loads)
            {
                LoadNow(index, mode);
                operation.isDone = true;
            }
        }

        private static void LoadNow(int buildIndex, LoadSceneMode mode)
        {
            if (!_sceneBuilders.TryGetValue(buildIndex, out (string name, Action build) builder))
            {
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded: it is not registered.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in scenes.ToList())
                {
                    old.rootTransforms.ToList().ForEach(root => DestroyNow(root.gameObject));
                    old.loaded = false;
                    scenes.Remove(old);
                }
            }
            var scene = new SceneData(buildIndex, builder.name) { loaded = true, building = true };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null || !activeScene.loaded)
            {
                activeScene = scene;
            }
            SceneData wasBuilding = _buildingScene;
            _buildingScene = scene;
            try
            {
                builder.build();
            }
            finally
            {
                _buildingScene = wasBuilding;
                scene.building = false;
            }
            scene.rootTransforms.ToList().ForEach(root => Activate(root.gameObject));
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var map = new Dictionary<object, object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject root = CopyHierarchy(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent == null || worldPositionStays)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            else
            {
                root.rootScene = NewObjectScene;
                root.rootScene?.rootTransforms.Add(root.transform);
                if (IsRunning(root))
                {
                    Activate(root);
                }
            }
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, null) { layer = source.layer, activeSelf = source.activeSelf };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in Children(source))
            {
                CopyHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies what the engine serializes: public and [SerializeField] fields of values, strings and
        /// objects. References into the cloned hierarchy point at the clones.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // The stand-ins' own components keep their state in plain fields.
                bool engineOwn = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in t.GetFields(INSTANCE | BindingFlags.DeclaredOnly))
                {
                    // Fields holding lists, arrays or instances of other classes fail TryCopy, so
                    // the clone keeps whatever its constructor set, while Unity also copies
                    // serializable classes, lists and arrays; any struct is copied whole here,
                    // serializable or not.
                    if ((engineOwn || field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized
                        && TryCopy(field.GetValue(source), map, out object value))
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                case null:
                case string _:
                    return true;
                case Object asset:
                    copy = map.TryGetValue(asset, out object mapped) ? mapped : asset;
                    return true;
            }
            return value.GetType().IsValueType;
        }

#endregion
    }
}
