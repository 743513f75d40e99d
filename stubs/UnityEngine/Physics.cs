// Stand-in for Unity's 2D physics (not Unity itself): axis-aligned boxes, gravity, push-out from solid
// colliders, contact and trigger messages, ray casts and circle overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime) / mass;
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        internal abstract (Vector2 min, Vector2 max) Box();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
        internal override (Vector2 min, Vector2 max) Box()
        {
            Vector3 p = transform.position;
            float x = p.x + offset.x, y = p.y + offset.y;
            // The box ignores the transform's rotation and scale, which Unity's BoxCollider2D
            // follows. Here it is always axis-aligned: size plus offset around the position.
            return (new Vector2(x - size.x / 2, y - size.y / 2), new Vector2(x + size.x / 2, y + size.y / 2));
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class ParticleSystem : Component { }

    public static class Physics2D
    {
        const float Gravity = -9.81f, Touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Live().OfType<Collider2D>().ToList();
        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        /// <summary>Bodies fall and move, then are pushed out of solid colliders along the shallower axis,
        /// losing the velocity into them; then contacts that began or ended get their messages.</summary>
        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            // Every Rigidbody2D is moved as a dynamic body. There is no body type or kinematic
            // setting here, unlike Unity's Rigidbody2D.
            foreach (Rigidbody2D rb in Engine.Live().OfType<Rigidbody2D>().ToList())
            {
                Vector2 v = rb.velocity;
                v.y += Gravity * rb.gravityScale * Time.fixedDeltaTime;
                rb.transform.position += (Vector3)v * Time.fixedDeltaTime;
                Collider2D own = rb.GetComponent<Collider2D>();
                if (own != null && !own.isTrigger)
                    foreach (Collider2D other in all.Where(c => !c.isTrigger && c.gameObject != rb.gameObject))
                    {
                        var (a, b) = (own.Box(), other.Box());
                        float dx = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x), dy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                        if (dx <= 0 || dy <= 0) continue;
                        if (dx < dy)
                        {
                            float push = a.min.x + a.max.x < b.min.x + b.max.x ? -dx : dx;
                            rb.transform.position += new Vector3(push, 0, 0);
                            if (v.x * push < 0) v.x = 0;
                        }
                        else
                        {
                            float push = a.min.y + a.max.y < b.min.y + b.max.y ? -dy : dy;
                            rb.transform.position += new Vector3(0, push, 0);
                            if (v.y * push < 0) v.y = 0;
                        }
                    }
                rb.velocity = v;
            }

            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Pairs are formed whether or not either object has a Rigidbody2D, whereas
                    // Unity sends contact and trigger messages only when at least one of them
                    // does.
                    if (a.gameObject == b.gameObject) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    float gap = trigger ? 0 : Touch;
                    var (p, q) = (a.Box(), b.Box());
                    if (p.min.x - gap < q.max.x && q.min.x - gap < p.max.x && p.min.y - gap < q.max.y && q.min.y - gap < p.max.y)
                        now.Add(b.isTrigger && !a.isTrigger ? (b, a) : (a, b));
                }
            var ended = contacts.Where(pair => !now.Contains(pair)).ToList();
            var begun = now.Where(pair => !contacts.Contains(pair)).ToList();
            contacts = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var (a, b) in ended.Where(pair => pair.Item1 && pair.Item2)) Tell(a, b, "Exit");
            foreach (var (a, b) in begun) Tell(a, b, "Enter");
        }

        /// <summary>Both objects hear of it, the trigger's own object first.</summary>
        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase + "2D", b);
                b.gameObject.SendMessage("OnTrigger" + phase + "2D", a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { gameObject = b.gameObject, collider = b });
                b.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { gameObject = a.gameObject, collider = a });
            }
        }

        /// <summary>The nearest collider in the mask along the ray.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var nearest = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders().Where(c => InMask(c, layerMask)))
            {
                var (min, max) = c.Box();
                float near = 0, far = distance;
                foreach (var (o, d, lo, hi) in new[] { (origin.x, direction.x, min.x, max.x), (origin.y, direction.y, min.y, max.y) })
                {
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < nearest.distance)
                    nearest = new RaycastHit2D { collider = c, distance = near };
            }
            return nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => InMask(c, layerMask)).Where(c =>
            {
                var (min, max) = c.Box();
                float dx = point.x - Math.Clamp(point.x, min.x, max.x), dy = point.y - Math.Clamp(point.y, min.y, max.y);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
    }
}
