// Stand-in for the engine's small runtime classes (the engine can't be had here): Time, Debug,
// Application, Resources, ScriptableObject, Camera and the attributes the scripts carry.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Read-only and fixed to the frame step here; in Unity scripts can set it.
        /// </summary>
        public static float fixedDeltaTime => Engine.FRAME_TIME;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Unity also has Assert after Error, so Warning, Log and Exception are each one lower here.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(LogType.Log, message);

        public static void LogWarning(object message, Object context = null) => Write(LogType.Warning, message);

        public static void LogError(object message, Object context = null) => Write(LogType.Error, message);

        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.Report(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get; internal set; }

        /// <summary>
        /// The version of the program that plays the game.
        /// </summary>
        public static string version =>
            Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "0";

        /// <summary>
        /// Ends the run: the engine stops stepping frames once this is called.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        internal static void Report(string text, LogType type) => logMessageReceived?.Invoke(text, Environment.StackTrace, type);

        internal static void ClearLogHandlers() => logMessageReceived = null;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Engine.resources.TryGetValue(path, out Object asset);
            return asset is GameObject gameObject && !typeof(GameObject).IsAssignableFrom(typeof(T))
                ? gameObject.GetComponent<T>()
                : asset as T;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Makes the asset and sends it Awake and OnEnable, as loading one does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = typeof(T).Name;
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first live Camera of any tag; Unity takes the first enabled one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.FindLive<Camera>().Find(c => true);
    }

    /// <summary>
    /// Only BeforeSceneLoad exists here; Unity has more load types.
    /// </summary>
    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }

        public RuntimeInitializeLoadType loadType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeReference : Attribute
    {
    }

    /// <summary>
    /// Only the one-type constructor exists here; Unity's also takes two or three types (m_Type1,
    /// m_Type2).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinAttribute : Attribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
