// Stand-in for Unity's 2D physics (not Unity itself): no gravity, circle colliders only. Bodies
// move by their velocity in scaled time; trigger entries are sent as OnTriggerEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity = velocity + force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactFilter2D
    {
        public ContactFilter2D NoFilter() { return this; }
    }

    public static class Physics2D
    {
        internal static HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>> touching = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();

        static bool Overlap(Vector2 a, float ra, Vector2 b, float rb)
        {
            var d = a - b;
            return d.x * d.x + d.y * d.y <= (ra + rb) * (ra + rb);
        }

        /// <summary>
        /// The contact filter is ignored and every active circle counts, triggers included; Unity
        /// applies the filter.
        /// </summary>
        public static int OverlapCircle(Vector2 point, float radius, ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (var c in Host.Active<CircleCollider2D>())
                if (count < results.Length && Overlap(point, radius, c.transform.position, c.radius)) results[count++] = c;
            return count;
        }

        internal static void Step(float seconds)
        {
            foreach (var body in Host.Active<Rigidbody2D>())
                if (body.constraints != RigidbodyConstraints2D.FreezeAll)
                    body.transform.position = body.transform.position + (Vector3)(body.velocity * seconds);
            var colliders = Host.Active<CircleCollider2D>();
            var now = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody2D and
                    // also sends Stay and Exit; here any two circles with a trigger get Enter
                    // alone.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.transform.position, a.radius, b.transform.position, b.radius))
                        now.Add(new KeyValuePair<CircleCollider2D, CircleCollider2D>(a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (pair.Key && pair.Value && pair.Key.gameObject.activeInHierarchy) Send(pair.Key, pair.Value);
                if (pair.Key && pair.Value && pair.Value.gameObject.activeInHierarchy) Send(pair.Value, pair.Key);
            }
            touching = now;
        }

        static void Send(Collider2D to, Collider2D other)
        {
            foreach (var b in to.gameObject.components.OfType<Behaviour>().ToArray()) b.Send("OnTriggerEnter2D", other);
        }
    }
}
