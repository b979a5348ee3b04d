// Plain stand-in for Unity's 2D physics: bodies move by velocity, box colliders meet as triggers
// or as solid contacts that push the moving body out and bounce it. Not Box2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min => new Vector3(center.x - size.x / 2, center.y - size.y / 2, 0);
        public Vector3 max => new Vector3(center.x + size.x / 2, center.y + size.y / 2, 0);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Bounds come from position and size alone; Unity's also take the collider's offset and
        /// the transform's rotation and scale.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        ContactPoint2D contact;

        internal Collision2D(Collider2D other, Vector2 point)
        {
            collider = other;
            contact.point = point;
        }

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        /// <summary>
        /// Every index returns the same single point, the centre of the overlap box, unlike Unity,
        /// which keeps one entry per contact point.
        /// </summary>
        public ContactPoint2D GetContact(int index) => contact;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders => Engine.Live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// The living colliders whose bounds reach into the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders.Where(c =>
            {
                Bounds b = c.bounds;
                float dx = Math.Max(Math.Max(b.min.x - point.x, point.x - b.max.x), 0);
                float dy = Math.Max(Math.Max(b.min.y - point.y, point.y - b.max.y), 0);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        /// <summary>
        /// Moves the bodies, then sends the enter and exit messages of pairs that began or ceased to
        /// overlap, of which at least one side has a body.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Live.SelectMany(g => g.GetComponents<Rigidbody2D>()))
            {
                // Velocity is the only motion: there is no gravity, drag or mass, where Unity
                // pulls a dynamic body down by default.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = Colliders;
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Bounds? overlap = Overlap(a.bounds, b.bounds);
                    if ((a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || overlap == null)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Hit(a, b, overlap.Value);
                    }
                }
            }
            // Only trigger pairs get exit messages, and no pair gets stay messages; Unity also
            // sends OnCollisionExit2D and the Stay callbacks.
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                    Engine.Send(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        /// <summary>
        /// The overlap of two boxes as a box, or null where they do not overlap.
        /// </summary>
        static Bounds? Overlap(Bounds a, Bounds b)
        {
            float left = Math.Max(a.min.x, b.min.x), right = Math.Min(a.max.x, b.max.x);
            float bottom = Math.Max(a.min.y, b.min.y), top = Math.Min(a.max.y, b.max.y);
            if (left >= right || bottom >= top)
            {
                return null;
            }
            return new Bounds(new Vector3((left + right) / 2, (bottom + top) / 2, 0), new Vector3(right - left, top - bottom, 0));
        }

        /// <summary>
        /// A solid contact: the non-kinematic side is pushed out along the shallower axis and its
        /// velocity on that axis turned away; then both sides get OnCollisionEnter2D.
        /// </summary>
        static void Hit(Collider2D a, Collider2D b, Bounds overlap)
        {
            Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
            bool movesA = bodyA != null && !bodyA.isKinematic;
            if (!movesA && (bodyB == null || bodyB.isKinematic))
            {
                return;
            }
            Collider2D moving = movesA ? a : b, other = movesA ? b : a;
            Rigidbody2D body = movesA ? bodyA : bodyB;
            Vector3 position = moving.transform.position;
            Vector2 velocity = body.velocity;
            if (overlap.size.x < overlap.size.y)
            {
                float side = position.x < other.transform.position.x ? -1 : 1;
                position.x += side * overlap.size.x;
                // The full speed on that axis is kept whatever the material, unlike Unity, where
                // bounce follows the physics material's bounciness.
                velocity.x = side * Math.Abs(velocity.x);
            }
            else
            {
                float side = position.y < other.transform.position.y ? -1 : 1;
                position.y += side * overlap.size.y;
                velocity.y = side * Math.Abs(velocity.y);
            }
            moving.transform.position = position;
            body.velocity = velocity;
            Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b, overlap.center));
            Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a, overlap.center));
        }
    }
}
