// Stand-in for the Unity engine: plain 2D physics (bodies with gravity and drag, circle and box
// colliders, triggers, point and circle queries).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center
        {
            get { return transform.position; }
        }

        internal bool Active
        {
            get { return Alive(this) && enabled && gameObject.activeInHierarchy && !gameObject.m_IsAsset; }
        }

        // Distance from p to the shape's edge (negative inside) is enough for the tests below.
        internal virtual float Gap(Vector2 p, float radius)
        {
            return float.MaxValue;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (other is BoxCollider2D box && this is BoxCollider2D mine)
            {
                Vector2 d = Center - box.Center;
                return Math.Abs(d.x) <= (mine.size.x + box.size.x) / 2f && Math.Abs(d.y) <= (mine.size.y + box.size.y) / 2f;
            }
            CircleCollider2D circle = this as CircleCollider2D ?? (CircleCollider2D)other;
            Collider2D rest = circle == this ? other : this;
            return rest.Gap(circle.Center, circle.radius) <= 0f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Gap(Vector2 p, float r)
        {
            return Vector2.Distance(p, Center) - radius - r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override float Gap(Vector2 p, float r)
        {
            Vector2 c = Center;
            float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2f, 0f);
            float dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2f, 0f);
            return (float)Math.Sqrt(dx * dx + dy * dy) - r;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static readonly List<Collider2D> g_Colliders = new List<Collider2D>();
        private static readonly List<Rigidbody2D> g_Bodies = new List<Rigidbody2D>();
        private static readonly HashSet<(Collider2D, Collider2D)> g_Touching = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        internal static void Clear()
        {
            g_Colliders.Clear();
            g_Bodies.Clear();
            g_Touching.Clear();
        }

        internal static void Add(Component c)
        {
            if (c is Collider2D collider)
            {
                g_Colliders.Add(collider);
            }
            else
            {
                g_Bodies.Add((Rigidbody2D)c);
            }
        }

        private static bool Moving(Rigidbody2D body)
        {
            return Object.Alive(body) && body.gameObject.activeInHierarchy && !body.gameObject.m_IsAsset;
        }

        // Moves the bodies, then sends OnTriggerEnter2D/Exit2D to both objects when a body's collider
        // starts or stops overlapping a trigger.
        internal static void Step(float dt)
        {
            g_Colliders.RemoveAll(c => c.m_Destroyed);
            g_Bodies.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D body in g_Bodies.Where(Moving))
            {
                Vector2 v = body.velocity + gravity * body.gravityScale * dt;
                v = v * (1f / (1f + dt * body.drag));
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    v.x = 0f;
                }
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    v.y = 0f;
                }
                body.velocity = v;
                // Bodies only update their velocity and position: colliders never push each other
                // apart and no OnCollision messages are sent, unlike Unity, where colliders that
                // are not triggers collide.
                body.transform.position += (Vector3)(v * dt);
            }
            List<Collider2D> active = g_Colliders.Where(c => c.Active).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            // Only a collider on the same object as a live Rigidbody2D counts as moving, whereas
            // in Unity a collider on a child object also belongs to its parent's Rigidbody2D.
            foreach (Collider2D mover in active.Where(c => Moving(c.GetComponent<Rigidbody2D>())))
            {
                foreach (Collider2D trigger in active)
                {
                    if (trigger.isTrigger && trigger.gameObject != mover.gameObject && mover.Overlaps(trigger))
                    {
                        now.Add((mover, trigger));
                    }
                }
            }
            foreach ((Collider2D mover, Collider2D trigger) in now.Where(p => !g_Touching.Contains(p)).ToList())
            {
                Player.SendAll(trigger.gameObject, "OnTriggerEnter2D", mover);
                Player.SendAll(mover.gameObject, "OnTriggerEnter2D", trigger);
            }
            foreach ((Collider2D mover, Collider2D trigger) in g_Touching.Where(p => !now.Contains(p) && p.Item1.Active && p.Item2.Active
                && Moving(p.Item1.GetComponent<Rigidbody2D>())).ToList())
            {
                Player.SendAll(trigger.gameObject, "OnTriggerExit2D", mover);
                Player.SendAll(mover.gameObject, "OnTriggerExit2D", trigger);
            }
            g_Touching.Clear();
            g_Touching.UnionWith(now);
        }

        /// <summary>
        /// The collider made last among those under the point.
        /// </summary>
        internal static Collider2D TopmostAt(Vector2 point)
        {
            return g_Colliders.LastOrDefault(c => c.Active && c.Gap(point, 0f) <= 0f);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return g_Colliders.Where(c => c.Active && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Gap(point, radius) <= 0f).ToArray();
        }

        // A zero direction makes this a point test.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only the point at origin is tested, unlike Unity, which
            // casts along the direction and returns the first collider hit.
            return new RaycastHit2D { collider = TopmostAt(origin) };
        }
    }
}
