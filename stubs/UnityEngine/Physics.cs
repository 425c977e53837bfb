// Stand-in for the Unity engine's 2D physics, plainly: velocity moves a body each fixed step, rays test collider boxes.
// No gravity and no contact detection: the host sends OnCollisionEnter2D / OnTriggerEnter2D with SendMessage.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool isKinematic;
        private Vector2 force;

        // Applied at the next fixed step, as in Unity.
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal void Step()
        {
            velocity += force * (Time.fixedDeltaTime / mass);
            force = new Vector2(0, 0);
            // Unity still moves a kinematic body by its velocity and ignores AddForce on it; this
            // stub adds force to its velocity but never moves it.
            if (!isKinematic)
            {
                transform.position += (Vector3)(velocity * Time.fixedDeltaTime);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        internal Vector2 size
        {
            get { return m_Size; }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        // Names that are not built in get the next user layer, from 8.
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                if (!layers.TryGetValue(name, out int layer))
                {
                    // Unity's GetMask skips unknown names; this stub gives each new name a layer
                    // above the highest so far, at least 8.
                    layer = layers[name] = System.Math.Max(7, layers.Values.Max()) + 1;
                }
                mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = ((Vector3)direction).normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 centre = c.transform.position;
                float tMin = 0;
                float tMax = distance;
                // Only size counts here; Unity's colliders also apply their offset and the
                // transform's scale and rotation.
                if (Slab(origin.x, dir.x, centre.x, c.size.x / 2, ref tMin, ref tMax)
                    && Slab(origin.y, dir.y, centre.y, c.size.y / 2, ref tMin, ref tMax) && tMin < bestT)
                {
                    bestT = tMin;
                    best.collider = c;
                }
            }
            return best;
        }

        // Narrows [tMin, tMax] to where the ray is inside the box on one axis.
        private static bool Slab(float o, float d, float centre, float half, ref float tMin, ref float tMax)
        {
            if (System.Math.Abs(d) < 1e-6f)
            {
                return System.Math.Abs(o - centre) <= half;
            }
            float t1 = (centre - half - o) / d;
            float t2 = (centre + half - o) / d;
            tMin = System.Math.Max(tMin, System.Math.Min(t1, t2));
            tMax = System.Math.Min(tMax, System.Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }
}
