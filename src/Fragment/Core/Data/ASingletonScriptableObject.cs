using UnityEngine;

namespace Fragment.Core.Data
{
    /// <summary>
    /// An asset of which one is loaded; Instance is set when the engine loads it.
    /// </summary>
    public abstract class ASingletonScriptableObject<T> : ScriptableObject where T : ASingletonScriptableObject<T>
    {
        public static T Instance { get; private set; }

        protected abstract T GetInstance();

        protected virtual void OnEnable()
        {
            Instance = GetInstance();
        }
    }
}
