// Stand-in for the engine's Component, Behaviour and MonoBehaviour (the engine can't be had here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the flags and coroutines that Engine drives; StartCoroutine here runs even on an
    /// inactive object, where Unity logs an error and starts nothing.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableSent;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
                coroutines.Remove(routine);
            }
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(c => c.done = true);
            coroutines.Clear();
        }
    }
}
