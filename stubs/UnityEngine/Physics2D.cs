// Stand-in for Unity's 2D physics, plainly: box and circle colliders without rotation, triggers,
// Rigidbody2D velocity moving its object, and the enter and exit messages of touching pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    static class Physics2DWorld
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            contacts.Clear();
        }

        internal static void Step(float dt)
        {
            var live = new List<Collider2D>();
            foreach (GameObject g in Engine.objects.ToList())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody2D body = g.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    // Velocity only shifts the position here, so solid colliders pass through each
                    // other, whereas Unity's solver pushes them apart.
                    g.transform.position += (Vector3)(body.velocity * dt);
                }
                live.AddRange(g.components.OfType<Collider2D>().Where(c => c.enabled));
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var shapes = live.Select(c => (c, center: c.transform.position, size: Size(c), active: c.isTrigger || HasBody(c))).ToList();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var a = shapes[i];
                    var b = shapes[j];
                    if ((a.active || b.active) && a.c.gameObject != b.c.gameObject && Touching(a.c, a.center, a.size, b.c, b.center, b.size))
                    {
                        now.Add((a.c, b.c));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                // A solid pair that parts sends nothing here, unlike Unity, which sends
                // OnCollisionExit2D; no stay messages are sent either.
                if (a.isTrigger || b.isTrigger)
                {
                    Message(a, b, "OnTriggerExit2D");
                }
            }
            var before = contacts;
            contacts = now;
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !before.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Message(a, b, "OnTriggerEnter2D");
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        static void Message(Collider2D a, Collider2D b, string method)
        {
            Send(a, method, b);
            Send(b, method, a);
        }

        static void Send(Collider2D target, string method, object arg)
        {
            if (!target.gameObject.destroyed)
            {
                Engine.Send(target.gameObject, method, arg);
            }
        }

        static bool HasBody(Collider2D c)
        {
            return c.GetComponent<Rigidbody2D>() != null;
        }

        /// <summary>A box's half extents, or a circle's radius in x.</summary>
        static Vector2 Size(Collider2D c)
        {
            return c is BoxCollider2D box ? (Vector2)(Vector3.Scale(box.size, c.Scale) / 2)
                : new Vector2(((CircleCollider2D)c).radius * Math.Max(c.Scale.x, c.Scale.y), 0);
        }

        static bool Touching(Collider2D a, Vector3 ca, Vector2 sa, Collider2D b, Vector3 cb, Vector2 sb)
        {
            if (a is CircleCollider2D && b is BoxCollider2D)
            {
                return Touching(b, cb, sb, a, ca, sa);
            }
            if (a is BoxCollider2D && b is BoxCollider2D)
            {
                return Math.Abs(ca.x - cb.x) < sa.x + sb.x && Math.Abs(ca.y - cb.y) < sa.y + sb.y;
            }
            if (a is BoxCollider2D)
            {
                float dx = Math.Max(Math.Abs(cb.x - ca.x) - sa.x, 0), dy = Math.Max(Math.Abs(cb.y - ca.y) - sa.y, 0);
                return dx * dx + dy * dy < sb.x * sb.x;
            }
            float distance = Vector3.Distance(new Vector3(ca.x, ca.y), new Vector3(cb.x, cb.y));
            return distance < sa.x + sb.x;
        }
    }
}
