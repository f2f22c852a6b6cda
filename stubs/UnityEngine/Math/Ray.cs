// Stand-in for UnityEngine.Ray (engine not available here): an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        private readonly Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 GetPoint(float distance) => origin + _direction * distance;
    }
}
