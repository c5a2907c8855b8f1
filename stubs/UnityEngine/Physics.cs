// Stand-in for the Unity engine's physics: every collider is a sphere; rays and trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
        public Vector3 center;
        public bool isTrigger;

        internal Vector3 Middle { get { return transform.position + transform.rotation * center; } }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// The motion is applied whole, ignoring every collider, and nothing is returned, unlike
        /// Unity, which stops at obstacles and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (enabled) transform.position = transform.position + motion;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        // The nearest collider that the ray enters within range; never one it starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = N.Vector3.Normalize(direction);
            float best = maxDistance;
            foreach (var c in Live())
            {
                N.Vector3 m = origin - c.Middle;
                float b = N.Vector3.Dot(m, d), q = N.Vector3.Dot(m, m) - c.radius * c.radius;
                if (q <= 0 || b * b < q) continue;
                float t = -b - (float)Math.Sqrt(b * b - q);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = origin + (Vector3)(d * t), transform = c.transform };
            }
            return hitInfo.transform != null;
        }

        // A trigger that starts to overlap another collider sends OnTriggerEnter(other) to both objects.
        internal static void Contacts()
        {
            var now = new HashSet<(Collider, Collider)>();
            var all = Live();
            foreach (var a in all)
                foreach (var b in all)
                {
                    // No Rigidbody is needed here, unlike Unity, where one of the two objects must
                    // have one. Only OnTriggerEnter is sent, never Stay or Exit.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || now.Contains((b, a))) continue;
                    if (N.Vector3.Distance(a.Middle, b.Middle) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                }
            touching = now;
        }
    }
}
