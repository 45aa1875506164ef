// Stand-in for the Unity engine's 2D physics: gravity, bodies moved by their velocity, landing on
// solid colliders, and trigger overlaps. Every collider is an axis-aligned box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    #region Components

    public class Collider2D : Component
    {
        public bool isTrigger;
        // The box's width and height around the object's position, for every kind of collider.
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Computed on demand from the two boxes, even for inactive objects; Unity answers from the
        /// contacts of the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) => Physics2D.Overlap(this, other);
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / mass * Time.fixedDeltaTime;
            velocity.y += force.y / mass * Time.fixedDeltaTime;
        }
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public class PlatformEffector2D : Component
    {
        /// <summary>
        /// Only stored here; Unity's effector also makes the colliders that use it one-way.
        /// </summary>
        public float rotationalOffset;
    }

    #endregion

    #region Step

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // Solid pairs touching and trigger pairs overlapping, oldest first.
        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();
        static List<(Collider2D, Collider2D)> overlaps = new List<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            contacts.Clear();
            overlaps.Clear();
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 p = a.transform.position;
            Vector3 q = b.transform.position;
            return Math.Abs(p.x - q.x) * 2f < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2f < a.size.y + b.size.y;
        }

        static List<Collider2D> Colliders()
        {
            return GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
        }

        internal static void Step(float step)
        {
            List<Collider2D> colliders = Colliders();
            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).Distinct().ToList())
            {
                Transform t = body.transform;
                float lastY = t.position.y;
                body.velocity.y += gravity.y * body.gravityScale * step;
                t.position.x += body.velocity.x * step;
                t.position.y += body.velocity.y * step;

                // A falling body that was above a solid collider stops on its top.
                Collider2D own = body.GetComponent<Collider2D>();
                // Solids stop a body only when it falls onto their top; from the side or from
                // below it passes through, where Unity would block it.
                foreach (Collider2D other in colliders)
                {
                    float top = other.transform.position.y + (other.size.y + own.size.y) / 2f;
                    if (!own.isTrigger && !other.isTrigger && other.gameObject != body.gameObject
                        && body.velocity.y <= 0f && lastY >= top - 0.001f && Overlap(own, other))
                    {
                        t.position.y = top;
                        body.velocity.y = 0f;
                        touching.Add((own, other));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(contacts).ToList())
            {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject));
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject));
            }
            contacts = touching;

            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            List<(Collider2D, Collider2D)> begun = now.Except(overlaps).ToList();
            List<(Collider2D, Collider2D)> ended = overlaps.Except(now).ToList();
            overlaps = overlaps.Intersect(now).Concat(begun).ToList();
            foreach ((Collider2D, Collider2D) pair in ended)
            {
                Send(pair, "OnTriggerExit2D");
            }
            foreach ((Collider2D, Collider2D) pair in overlaps)
            {
                if (begun.Contains(pair))
                {
                    Send(pair, "OnTriggerEnter2D");
                }
                Send(pair, "OnTriggerStay2D");
            }
        }

        static void Send((Collider2D a, Collider2D b) pair, string methodName)
        {
            pair.a.gameObject.SendMessage(methodName, pair.b);
            pair.b.gameObject.SendMessage(methodName, pair.a);
        }
    }

    #endregion
}
