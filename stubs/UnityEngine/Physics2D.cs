// Stand-in for the Unity engine's 2D physics: bodies move by their velocity each physics step;
// circle and box colliders (world space, scaled, not rotated) that start to overlap get
// OnTriggerEnter2D or OnCollisionEnter2D, and a collision bounces the dynamic body off the other.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        internal bool sleeping;

        static Rigidbody2D() { Physics2D.Hook(); }

        /// <summary>A sleeping body does not move until WakeUp.</summary>
        public void Sleep() { sleeping = true; }
        /// <summary>
        /// In this stub, neither setting velocity nor a contact wakes a sleeping body; in Unity
        /// both do.
        /// </summary>
        public void WakeUp() { sleeping = false; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        static Collider2D() { Physics2D.Hook(); }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal Vector2 center { get { return transform.TransformPoint(offset); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 halfSize
        {
            get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        static readonly HashSet<int> s_ignored = new HashSet<int>();
        static HashSet<long> s_touching = new HashSet<long>();

        internal static void Hook()
        {
            if (Engine.physicsStep != null) return;
            Engine.physicsStep = Step;
            Engine.onReset += () => { s_ignored.Clear(); s_touching.Clear(); };
        }

        static int LayerKey(int a, int b) { return a < b ? a * 32 + b : b * 32 + a; }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) s_ignored.Add(LayerKey(layer1, layer2)); else s_ignored.Remove(LayerKey(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignored.Contains(LayerKey(layer1, layer2)); }

        static bool Live(Component c) { return !c.destroyed && c.gameObject.live && (!(c is Behaviour) || ((Behaviour)c).enabled); }

        static bool Dynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

        internal static void Step(float dt)
        {
            var live = Engine.SceneObjects().Where(go => go.live).ToArray();
            foreach (var body in live.SelectMany(go => go.components.OfType<Rigidbody2D>()).ToArray())
            {
                // Bodies move only by their velocity here, since this stub applies no gravity.
                // Unity pulls each dynamic body by its gravity scale, which defaults to one.
                if (!body.sleeping && Live(body)) body.transform.position += (Vector3)(body.velocity * dt);
            }
            var colliders = live.SelectMany(go => go.components.OfType<Collider2D>()).Where(Live).ToArray();
            var touching = new HashSet<long>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!Live(a) || !Live(b) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
                    if ((ba == null && bb == null) || ba == bb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ba) && !Dynamic(bb)) continue;
                    Vector2 normal;
                    float depth;
                    if (!Overlap(a, b, out normal, out depth)) continue;
                    long key = a.GetInstanceID() < b.GetInstanceID() ? (long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID() : (long)b.GetInstanceID() << 32 | (uint)a.GetInstanceID();
                    touching.Add(key);
                    if (!trigger) Bounce(ba, bb, normal, depth);
                    // This stub sends only Enter messages. Unity also sends the Stay and Exit
                    // messages, which are never sent here.
                    if (s_touching.Contains(key)) continue;
                    if (trigger)
                    {
                        Send(a, ba, "OnTriggerEnter2D", b);
                        Send(b, bb, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a, ba, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Send(b, bb, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            s_touching = touching;
        }

        /// <summary>Sends to the behaviours of the collider's object and of its body's object.</summary>
        static void Send(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            var targets = self.gameObject.components.OfType<MonoBehaviour>().ToList();
            if (body != null && body.gameObject != self.gameObject) targets.AddRange(body.gameObject.components.OfType<MonoBehaviour>());
            foreach (var mb in targets)
            {
                if (!mb.destroyed) Engine.SendMessage(mb, message, arg);
            }
        }

        /// <summary>Pushes the dynamic bodies apart along the normal (from a to b) and reflects the
        /// velocity of each that moves into the other.</summary>
        static void Bounce(Rigidbody2D a, Rigidbody2D b, Vector2 normal, float depth)
        {
            bool da = Dynamic(a), db = Dynamic(b);
            // Mass is ignored here: two dynamic bodies always take half the push each, and Reflect
            // reverses the whole inward velocity, a fully elastic bounce. Unity weighs the bodies
            // by mass, and its default material, with zero bounciness, does not bounce them.
            float share = da && db ? 0.5f : 1f;
            if (da) Reflect(a, -normal, depth * share);
            if (db) Reflect(b, normal, depth * share);
        }

        static void Reflect(Rigidbody2D body, Vector2 away, float push)
        {
            body.transform.position += (Vector3)(away * push);
            float into = Vector2.Dot(body.velocity, away);
            if (into < 0) body.velocity -= away * (2f * into);
        }

        /// <summary>True when the shapes overlap; normal points from a to b.</summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                var d = b.center - a.center;
                float dist = d.magnitude;
                depth = ca.worldRadius + cb.worldRadius - dist;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                return depth > 0;
            }
            if (ca == null && cb == null) return Boxes(a.center, ((BoxCollider2D)a).halfSize, b.center, ((BoxCollider2D)b).halfSize, out normal, out depth);
            bool flip = ca == null;
            var circle = flip ? cb : ca;
            var box = (BoxCollider2D)(flip ? a : b);
            bool hit = CircleBox(circle.center, circle.worldRadius, box.center, box.halfSize, out normal, out depth);
            if (flip) normal = -normal;
            return hit;
        }

        static bool Boxes(Vector2 a, Vector2 ha, Vector2 b, Vector2 hb, out Vector2 normal, out float depth)
        {
            var d = b - a;
            float ox = ha.x + hb.x - Mathf.Abs(d.x), oy = ha.y + hb.y - Mathf.Abs(d.y);
            if (ox < oy) { normal = new Vector2(Mathf.Sign(d.x), 0); depth = ox; }
            else { normal = new Vector2(0, Mathf.Sign(d.y)); depth = oy; }
            return ox > 0 && oy > 0;
        }

        static bool CircleBox(Vector2 c, float r, Vector2 b, Vector2 hb, out Vector2 normal, out float depth)
        {
            var closest = new Vector2(Mathf.Clamp(c.x, b.x - hb.x, b.x + hb.x), Mathf.Clamp(c.y, b.y - hb.y, b.y + hb.y));
            var d = closest - c;
            float dist = d.magnitude;
            if (dist < 1e-6f) return Boxes(c, new Vector2(r, r), b, hb, out normal, out depth);
            normal = d / dist;
            depth = r - dist;
            return depth > 0;
        }
    }
}
