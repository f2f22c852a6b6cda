// Stand-in for the engine's UnityEngine.GameObject (the engine can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneData rootScene;

        public GameObject(string name = "New Game Object") : this(name, Engine.NewObjectScene)
        {
        }

        internal GameObject(string name, Engine.SceneData scene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            rootScene = scene;
            scene?.rootTransforms.Add(transform);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with a logged error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasRunning = Engine.IsRunning(this);
            activeSelf = value;
            Engine.OnRunningChanged(this, wasRunning);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (Engine.IsRunning(this))
            {
                Engine.Sync(component);
            }
            return component;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }
}
