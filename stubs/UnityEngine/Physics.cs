// Stand-in for Unity (UnityEngine), not Unity: plain physics. Bodies move by their velocity each
// frame; boxes that start to overlap get OnTriggerEnter or OnCollisionEnter, and of two bodies
// that collide the slower one is knocked over.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject other) { gameObject = other; }
    }

    static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// Boxes are axis-aligned and centred on the object's position, so rotation, scale and any
        /// centre offset are ignored, unlike Unity's BoxCollider.
        /// </summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }

        internal static void Step()
        {
            var objects = PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (var body in objects.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = objects.SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
                    if (a.gameObject == b.gameObject || ra == null && rb == null || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        PlayerLoop.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        PlayerLoop.SendToObject(b.gameObject, "OnTriggerEnter", a);
                        continue;
                    }
                    // Bodies are never pushed apart, so overlapping boxes keep passing through
                    // each other, and no Exit or Stay message is ever sent.
                    if (ra != null && rb != null)
                    {
                        var (slow, fast) = Vector3.Magnitude(ra.velocity) < Vector3.Magnitude(rb.velocity) ? (ra, rb) : (rb, ra);
                        slow.transform.rotation = Quaternion.Euler(90, 0, 0);
                        slow.velocity = fast.velocity * 0.5f;
                    }
                    PlayerLoop.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    PlayerLoop.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            contacts = now;
        }
    }
}
