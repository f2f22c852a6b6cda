// Stand-in for the engine's UnityEngine.Object (the engine can't be had here): a destroyed object equals null.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Engine.Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        /// <summary>
        /// Components of type T on the active objects of the loaded scenes, in hierarchy order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindLive<T>().ToArray();
    }
}
