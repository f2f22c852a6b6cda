// Stand-in for UnityEngine.Physics (engine not available here): box overlap and sphere cast queries over the
// live colliders, and a plain integrator for rigidbodies over a ground plane at y = 0 (no body collisions).
namespace UnityEngine
{
    public static class Physics
    {
        private const float GROUND_FRICTION = 8f;
        private const float REST_SPEED = 0.05f;

        public static Vector3 gravity { get; } = new Vector3(0, -9.81f, 0);

        /// <summary>Fills results with the colliders the box touches; returns how many (at most results.Length).</summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results,
            Quaternion orientation, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int count = 0;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (count == results.Length)
                {
                    break;
                }

                if (Sees(c, layerMask) && c.OverlapsBox(center, halfExtents, orientation))
                {
                    results[count++] = c;
                }
            }

            return count;
        }

        /// <summary>
        /// Sweeps a sphere from ray.origin along ray.direction and reports the nearest collider it touches
        /// within maxDistance. Colliders the sphere already touches at the origin are not seen.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!Sees(c, layerMask) || c.OverlapsSphere(ray.origin, radius))
                {
                    continue;
                }

                // Sphere tracing: the sphere can always move by its gap to the collider without passing into it.
                float s = 0;
                for (int i = 0; i < 64 && s <= maxDistance && (!found || s < hitInfo.distance); i++)
                {
                    Vector3 p = ray.GetPoint(s);
                    Vector3 closest = c.ClosestPoint(p);
                    float gap = (closest - p).magnitude - radius;
                    if (gap <= 1e-4f)
                    {
                        hitInfo = new RaycastHit { collider = c, distance = s };
                        found = true;
                        break;
                    }

                    s += gap;
                }
            }

            return found;
        }

        /// <summary>One fixed step for every active, non-kinematic rigidbody.</summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic)
                {
                    continue;
                }

                Vector3 v = rb.velocity;
                v += gravity * step;

                Vector3 p = rb.position + v * step;
                if (p.y <= 0)
                {
                    p.y = 0;
                    v.y = Mathf.Max(0, v.y);
                    float keep = Mathf.Max(0, 1 - GROUND_FRICTION * step);
                    v = new Vector3(v.x * keep, v.y, v.z * keep);
                    if (v.magnitude < REST_SPEED)
                    {
                        v = Vector3.zero;
                    }
                }

                rb.velocity = v;
                rb.position = p;
            }
        }

        private static bool Sees(Collider c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;
    }
}
