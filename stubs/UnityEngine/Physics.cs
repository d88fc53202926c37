// Stand-in for the Unity engine's physics, plain: bodies move by their velocity, every collider is
// a sphere; overlaps that begin send OnTriggerEnter or OnCollisionEnter; rays hit the nearest sphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public Vector3 velocity;
        /// <summary>A push over one fixed step.</summary>
        public void AddForce(Vector3 force) { velocity += force * Engine.FixedStep / mass; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<Tuple<SphereCollider, SphereCollider>> touching = new HashSet<Tuple<SphereCollider, SphereCollider>>();

        static List<SphereCollider> Colliders()
        {
            return Engine.Cached("colliders", () => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<SphereCollider>()).ToList()).Where(c => c.enabled).ToList();
        }

        internal static void Step()
        {
            if (Time.deltaTime <= 0f) return;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                // Bodies move only by their velocity and drag. There is no gravity here, unlike
                // Unity, where a Rigidbody falls by default.
                rb.transform.position += rb.velocity * Time.deltaTime;
                rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * Time.deltaTime);
            }
            List<SphereCollider> all = Colliders();
            var bodies = all.Select(c => c.attachedRigidbody).ToList();
            var centers = all.Select(c => c.worldCenter).ToList();
            var now = new HashSet<Tuple<SphereCollider, SphereCollider>>();
            var begun = new List<Tuple<SphereCollider, SphereCollider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (Vector3.Distance(centers[i], centers[j]) >= all[i].radius + all[j].radius) continue;
                    var pair = Tuple.Create(all[i], all[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) begun.Add(pair);
                }
            // Only overlaps that begin are reported. The stay and exit messages that Unity also
            // sends (OnTriggerStay, OnTriggerExit, OnCollisionStay, OnCollisionExit) are never
            // sent here.
            touching = now;
            foreach (var p in begun)
            {
                Tell(p.Item1, p.Item2);
                Tell(p.Item2, p.Item1);
            }
        }

        /// <summary>Tells one side (its object, and its body's object) that the other has touched it.</summary>
        static void Tell(Collider self, Collider other)
        {
            if (!self || !other) return;
            bool trigger = self.isTrigger || other.isTrigger;
            Rigidbody body = self.attachedRigidbody, otherBody = other.attachedRigidbody;
            object arg = trigger ? (object)other : new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Engine.Send(self.gameObject, message, new[] { arg }, true);
            if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, new[] { arg }, true);
        }

        /// <summary>The nearest collider along the ray within maxDistance, passing over one that holds the ray's start.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (SphereCollider c in Colliders())
            {
                Vector3 to = c.worldCenter - origin;
                float along = Vector3.Dot(to, d), off2 = Vector3.Dot(to, to) - along * along, r2 = c.radius * c.radius;
                if (Vector3.Dot(to, to) <= r2 || off2 > r2) continue;
                float t = along - (float)Math.Sqrt(r2 - off2);
                if (t < 0f || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * t, transform = c.transform, collider = c };
            }
            return found;
        }
    }
}
