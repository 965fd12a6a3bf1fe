// Stand-in for Unity's physics (UnityEngine): a Rigidbody falls under gravity and lands on the
// non-trigger collider under it; colliders are axis-aligned boxes scaled by their transform; a
// body's collider entering a trigger sends OnTriggerEnter to the scripts of both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives each Rigidbody a vertical-only fall in Physics.Step, which EngineLoop.Step calls every
    /// frame. Step adds gravity to velocity.y and snaps a falling body onto the highest non-trigger
    /// box beneath it. It sends OnTriggerEnter once each time the body's box enters a trigger box.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        internal HashSet<Collider> inside = new HashSet<Collider>();
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 HalfSize { get; }

        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(s, center);
            Vector3 h = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), HalfSize);
            return (c - h, c + h);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2, radius = 0.5f;
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public static class Physics
    {
        public static float gravity = -9.81f;

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, bool flat = false) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.z < b.max.z && a.max.z > b.min.z
            && (flat || a.min.y < b.max.y && a.max.y > b.min.y);

        /// <summary>
        /// Unlike Unity, velocity.x and velocity.z never move a body and rotation is ignored. No
        /// OnTriggerStay or OnTriggerExit is ever sent.
        /// </summary>
        internal static void Step(float dt)
        {
            var colliders = EngineLoop.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(b => b != null).Distinct().ToList())
            {
                var own = body.GetComponent<Collider>();
                if (body.useGravity && (body.constraints & RigidbodyConstraints.FreezePositionY) == 0)
                {
                    body.velocity.y += gravity * dt;
                    var box = own.Box();
                    float drop = -body.velocity.y * dt, floor = float.MinValue;
                    foreach (var c in colliders)
                    {
                        if (c.isTrigger || c.gameObject == body.gameObject) continue;
                        var other = c.Box();
                        if (Overlap(box, other, true) && other.max.y <= box.min.y + 0.01f && other.max.y >= box.min.y - drop)
                            floor = Math.Max(floor, other.max.y);
                    }
                    Vector3 p = body.transform.position;
                    if (floor > float.MinValue) { p.y += floor - box.min.y; body.velocity.y = 0; }
                    else p.y -= drop;
                    body.transform.position = p;
                }
                var now = own.Box();
                foreach (var trigger in colliders.Where(c => c.isTrigger))
                {
                    var t = trigger.Box();
                    bool touching = t.min.x < t.max.x && t.min.y < t.max.y && Overlap(now, t);
                    if (!touching) body.inside.Remove(trigger);
                    else if (body.inside.Add(trigger))
                    {
                        foreach (var s in trigger.gameObject.components.OfType<MonoBehaviour>()) EngineLoop.Call(s, "OnTriggerEnter", own);
                        foreach (var s in body.gameObject.components.OfType<MonoBehaviour>()) EngineLoop.Call(s, "OnTriggerEnter", trigger);
                    }
                }
            }
        }
    }
}
