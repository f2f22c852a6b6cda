// Stand-in for the engine's Transform (the engine can't be had here): position and rotation, no scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Read-only here; in Unity parent can also be set.
        /// </summary>
        public Transform parent => _parent;

        public int childCount => _children.Count;

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) => _children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        /// <summary>
        /// No scale is applied here, unlike Unity's TransformPoint.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasRunning = Engine.IsRunning(gameObject);
            Engine.SceneData scene = gameObject.Root.rootScene;
            Siblings.Remove(this);
            _parent = newParent;
            gameObject.rootScene = newParent == null ? scene : null;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.OnRunningChanged(gameObject, wasRunning);
        }

        public void SetSiblingIndex(int index)
        {
            IList<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        internal void Detach() => Siblings.Remove(this);

        /// <summary>
        /// The parent's children, or the roots of the scene this root lies in.
        /// </summary>
        private IList<Transform> Siblings => _parent != null ? _parent._children : gameObject.rootScene?.rootTransforms ?? new List<Transform>();
    }
}
