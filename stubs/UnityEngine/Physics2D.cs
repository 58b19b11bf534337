// Stand-in for Unity's 2D physics (UnityEngine): plain boxes and circles, each taken as the axis-aligned box
// that its transform's rotation and scale give. A Dynamic body falls under gravity and lands on the top of a
// solid collider below it; after each fixed step every overlapping pair of enabled colliders on active
// objects, at least one with a Rigidbody2D, gets OnTriggerEnter2D/Stay2D/Exit2D (either is a trigger) or
// OnCollisionEnter2D (both solid) on both sides. Raycast returns the nearest hit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        public Vector2 velocity;

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        /// <summary>
        /// There is no mass in this stub, so both modes act as if the mass were 1. Unity divides
        /// the force or impulse by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal abstract Vector2 Extents { get; }

        // The world box: the corners of the local box through the transform.
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 e = Extents;
            min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -e.x : e.x), offset.y + (i < 2 ? -e.y : e.y), 0));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents => size / 2;
        // Added at run time, it takes the size of the sprite on its object, as Unity does.
        internal override void OnAdded()
        {
            Sprite s = GetComponent<SpriteRenderer>()?.sprite;
            if (s != null) size = s.bounds.size;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static bool queriesHitTriggers = true;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        const float ContactGap = 0.02f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The project's layer collision matrix: pairs of layers that neither touch nor trigger each other.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a.gameObject.layer, b.gameObject.layer));

        static List<Collider2D> Colliders() => EngineHost.objects.Where(g => g.InScene)
            .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && !queriesHitTriggers) continue;
                c.Box(out Vector2 min, out Vector2 max);
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, d.y, min.y, max.y, ref t0, ref t1)) continue;
                if (t0 < best.distance) best = new RaycastHit2D { collider = c, distance = t0};
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> all = Colliders();
            foreach (Rigidbody2D body in EngineHost.objects.Where(g => g.InScene).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                if (body.bodyType == RigidbodyType2D.Static || (body.constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += gravity * body.gravityScale * dt;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity.x = 0;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity.y = 0;
                Vector2 move = body.velocity * dt;
                if (body.bodyType == RigidbodyType2D.Dynamic && move.y < 0) move.y = Land(body, all, move.y);
                body.transform.position += new Vector3(move.x, move.y, 0);
            }
            SendContacts(Colliders());
        }

        // How far the body falls this step: down to the top of the highest solid collider beneath it.
        static float Land(Rigidbody2D body, List<Collider2D> all, float dy)
        {
            foreach (Collider2D own in all.Where(c => !c.isTrigger && c.attachedRigidbody == body))
            {
                own.Box(out Vector2 amin, out Vector2 amax);
                foreach (Collider2D other in all)
                {
                    if (other.isTrigger || other.attachedRigidbody == body || Ignored(own, other)) continue;
                    other.Box(out Vector2 bmin, out Vector2 bmax);
                    if (amin.x < bmax.x - 1e-3f && bmin.x < amax.x - 1e-3f && bmax.y <= amin.y + 0.05f && bmax.y > amin.y + dy)
                    {
                        dy = Math.Min(0, bmax.y - amin.y);
                        body.velocity.y = 0;
                    }
                }
            }
            return dy;
        }

        static void SendContacts(List<Collider2D> all)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                all[i].Box(out Vector2 amin, out Vector2 amax);
                Rigidbody2D ra = all[i].attachedRigidbody;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody2D rb = all[j].attachedRigidbody;
                    if (ra == null && rb == null || ra == rb || Ignored(all[i], all[j])) continue;
                    float gap = all[i].isTrigger || all[j].isTrigger ? 0 : ContactGap;
                    all[j].Box(out Vector2 bmin, out Vector2 bmax);
                    if (amin.x < bmax.x + gap && bmin.x < amax.x + gap && amin.y < bmax.y + gap && bmin.y < amax.y + gap)
                        now.Add((all[i], all[j]));
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var (a, b) in now)
            {
                if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    string m = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Send(a, m, b); Send(b, m, a);
                }
                else if (!before.Contains((a, b)))
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            foreach (var (a, b) in before)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
        }

        // To the collider's object and, where the body sits on a parent, to the body's object too.
        static void Send(Collider2D c, string message, object arg)
        {
            if (c.destroyed || !c.gameObject.InScene) return;
            EngineHost.SendAll(c.gameObject, message, arg);
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) EngineHost.SendAll(body.gameObject, message, arg);
        }
    }
}
