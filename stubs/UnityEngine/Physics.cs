// Stand-in for Unity's 2D physics, plain: bodies fall under gravity x gravityScale, boxes that
// start to touch get OnCollisionEnter2D on both objects, and a falling body stops on what it lands on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>One fixed step: move the bodies, then find the contacts, send the new ones and rest bodies on what they fall onto.</summary>
        internal static void Step(float dt)
        {
            List<BoxCollider2D> boxes = World.Objects.Where(g => g.activeInHierarchy && !g.destroying)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();
            foreach (Rigidbody2D body in World.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.velocity += gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool aDynamic = ra != null, bDynamic = rb != null;
                    if (!aDynamic && !bDynamic || !Touch(a, b)) continue;
                    now.Add((a, b));
                    if (aDynamic) Rest(ra, a, b);
                    if (bDynamic) Rest(rb, b, a);
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b));
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a));
                }
            touching = now;
        }

        static bool Touch(BoxCollider2D a, BoxCollider2D b)
        {
            (Vector2 ca, Vector2 ea) = a.WorldBox();
            (Vector2 cb, Vector2 eb) = b.WorldBox();
            const float skin = 0.001f;
            return Math.Abs(ca.x - cb.x) <= ea.x + eb.x + skin && Math.Abs(ca.y - cb.y) <= ea.y + eb.y + skin;
        }

        /// <summary>When the other box lies ahead along the body's gravity, the body is put back on top of it and stops falling.</summary>
        static void Rest(Rigidbody2D body, BoxCollider2D mine, BoxCollider2D other)
        {
            Vector2 g = gravity * body.gravityScale;
            if (g.x == 0 && g.y == 0) return;
            (Vector2 c, Vector2 e) = mine.WorldBox();
            (Vector2 oc, Vector2 oe) = other.WorldBox();
            bool vertical = Math.Abs(g.y) >= Math.Abs(g.x);
            float dir = Math.Sign(vertical ? g.y : g.x);
            float ahead = ((vertical ? oc.y - c.y : oc.x - c.x)) * dir;
            float depth = (vertical ? e.y + oe.y - Math.Abs(oc.y - c.y) : e.x + oe.x - Math.Abs(oc.x - c.x));
            float across = (vertical ? e.x + oe.x - Math.Abs(oc.x - c.x) : e.y + oe.y - Math.Abs(oc.y - c.y));
            if (ahead <= 0 || depth > across) return;
            Vector3 p = body.transform.position;
            body.transform.position = vertical ? new Vector3(p.x, p.y - dir * depth, p.z) : new Vector3(p.x - dir * depth, p.y, p.z);
            body.velocity = vertical ? new Vector2(body.velocity.x, 0) : new Vector2(0, body.velocity.y);
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1;
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        /// <summary>Centre and half extents in the world; a quarter turn swaps width and height.</summary>
        internal (Vector2, Vector2) WorldBox()
        {
            Vector3 scale = transform.localScale;
            float w = Math.Abs(size.x * scale.x) / 2, h = Math.Abs(size.y * scale.y) / 2;
            Vector3 axis = transform.rotation * new Vector3(1, 0, 0);
            return Math.Abs(axis.x) < 0.5f ? (transform.position, new Vector2(h, w)) : (transform.position, new Vector2(w, h));
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
