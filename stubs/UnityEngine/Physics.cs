// Stand-in for the Unity engine: заглушка движка Unity, только то, что вызывают скрипты игры (см. ../shared/unity-api.md).
// Каждый коллайдер здесь - сфера его радиуса вокруг его позиции; тела не двигаются.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal virtual float sphereRadius { get { return 0; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// Only radius counts here and height is ignored, so the capsule acts as a sphere, unlike
        /// Unity, where queries use the full capsule shape.
        /// </summary>
        internal override float sphereRadius { get { return radius; } }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // The position argument is ignored, so no spin is added, unlike Unity, where an
            // impulse away from the centre of mass also changes angular velocity.
            if (mode == ForceMode.Impulse) velocity = velocity + force / mass;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in Host.sceneObjects.ToArray())
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col) yield return col;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 center = c.transform.position, oc = origin - center;
                float r = c.sphereRadius, b = Vector3.Dot(oc, d), disc = b * b - (Vector3.Dot(oc, oc) - r * r);
                if (oc.magnitude <= r || disc < 0) continue;   // луч изнутри коллайдера его не видит
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo.point = origin + d * t;
                hitInfo.normal = (hitInfo.point - center).normalized;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
                if (Vector3.Distance(c.transform.position, position) <= radius + c.sphereRadius) result.Add(c);
            return result.ToArray();
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                float reach = radius + c.sphereRadius;
                Vector3 center = c.transform.position;
                if (SegmentDistance(center, point1, point2) <= reach) continue;   // пересекался уже в начале
                // The sweep is tested only at eight evenly spaced steps, so a small target lying
                // between two steps can be missed, unlike Unity's continuous sweep.
                for (int i = 1; i <= 8; i++)
                    if (SegmentDistance(center, point1 + d * (maxDistance * i / 8), point2 + d * (maxDistance * i / 8)) <= reach) return true;
            }
            return false;
        }

        static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = Vector3.Dot(ab, ab);
            float t = len2 > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : 0;
            return Vector3.Distance(p, a + ab * t);
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public void ClearCorners() { corners = new Vector3[0]; }
    }

    // на открытой местности путь - прямая от начала до цели
    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // areaMask is ignored and the result is always true, unlike Unity, which routes around
            // the navmesh and returns false when no path is found.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
