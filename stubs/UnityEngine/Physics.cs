// Stand-in for the Unity engine API (not Unity itself): colliders as spheres, Physics.Raycast / OverlapSphere, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange,
    }

    // Every collider is a sphere round its transform's position: 0.5 unless a subclass says otherwise.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        internal virtual float Radius
        {
            get { return 0.5f; }
        }

        internal bool IsLive
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    // Taken as the sphere of half its largest side.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override float Radius
        {
            get { return Math.Max(Math.Abs(size.x), Math.Max(Math.Abs(size.y), Math.Abs(size.z))) / 2f; }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // The nearest enabled, non-trigger collider of an active object that the ray meets within
        // maxDistance; a collider whose sphere holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            Vector3 ray = direction.normalized;
            if (ray.sqrMagnitude == 0f)
            {
                return false;
            }
            bool hit = false;
            float nearest = float.PositiveInfinity;
            foreach (Component component in Engine.components)
            {
                if (!(component is Collider collider) || !collider.IsLive || collider.isTrigger)
                {
                    continue;
                }
                Vector3 centre = collider.transform.position;
                float radius = collider.Radius;
                Vector3 toCentre = centre - origin;
                if (toCentre.sqrMagnitude <= radius * radius)
                {
                    continue;
                }
                float along = Vector3.Dot(toCentre, ray);
                float missSquared = toCentre.sqrMagnitude - along * along;
                if (along < 0f || missSquared > radius * radius)
                {
                    continue;
                }
                float distance = along - (float)Math.Sqrt(radius * radius - missSquared);
                if (distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hit = true;
                    hitInfo = new RaycastHit
                    {
                        transform = collider.transform,
                        collider = collider,
                        point = origin + ray * distance,
                        distance = distance,
                    };
                }
            }
            return hit;
        }

        // Enabled colliders (triggers too) of active objects whose sphere meets this one.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Component component in Engine.components)
            {
                if (component is Collider collider && collider.IsLive
                    && Vector3.Distance(collider.transform.position, position) <= radius + collider.Radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }
    }

    // What OnCollisionEnter gets; the host makes one for the other object.
    public class Collision
    {
        public Collision(Transform other)
        {
            transform = other;
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return transform.gameObject; }
        }
    }

    // The type only.
    public struct ParticleCollisionEvent
    {
    }
}
