// Stand-in for UnityEngine's physics (Collider, BoxCollider, RaycastHit, Physics, LayerMask, Rigidbody): queries against colliders' world bounds, nothing simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // World-space box: the shape's centre through the transform, its size scaled by lossyScale
        // (rotation only moves the centre, it doesn't turn the box).
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = AbsScale(transform);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x) * s.x, Math.Abs(size.y) * s.y, Math.Abs(size.z) * s.z));
            }
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }
    }

    // Casts and overlaps test the enabled colliders of active objects whose layer bit is in the
    // mask; triggers count (queriesHitTriggers). A cast starting inside a collider doesn't hit it,
    // and the nearest hit wins (the first in scene order on a tie).
    public class Physics
    {
        public static bool queriesHitTriggers = true;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                if (c.bounds.SqrDistance(position) <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        private static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger))
                {
                    yield return c;
                }
            }
        }

        // A sphere cast tests the boxes grown by the radius (a little generous at the corners).
        private static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            Ray ray = new Ray(origin, direction);
            Collider best = null;
            Bounds bestBox = default(Bounds);
            float bestDistance = float.PositiveInfinity;
            foreach (Collider c in Candidates(layerMask))
            {
                Bounds box = c.bounds;
                if (radius > 0f)
                {
                    box.Expand(2f * radius);
                }
                float d;
                if (box.Contains(origin) || !box.IntersectRay(ray, out d) || d < 0f || d > maxDistance || d >= bestDistance)
                {
                    continue;
                }
                best = c;
                bestBox = box;
                bestDistance = d;
            }
            if (best == null)
            {
                return false;
            }
            Vector3 at = ray.GetPoint(bestDistance);
            Vector3 normal = FaceNormal(bestBox, at);
            hitInfo = new RaycastHit(best, at - normal * radius, normal, bestDistance);
            return true;
        }

        // The normal of the box face that the point lies on.
        private static Vector3 FaceNormal(Bounds box, Vector3 point)
        {
            Vector3 rel = point - box.center, ext = box.extents;
            int axis = 0;
            float most = -1f;
            for (int i = 0; i < 3; i++)
            {
                float r = ext[i] > 1e-6f ? Math.Abs(rel[i]) / ext[i] : 0f;
                if (r > most)
                {
                    most = r;
                    axis = i;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = rel[axis] < 0f ? -1f : 1f;
            return n;
        }
    }

    // The layers: Unity's built-in ones and the ones the game names (GlobalData.cs Layers).
    public struct LayerMask
    {
        private static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Enemy", "Police", "People", "Debris", "Empty", "Crate", "Sand", "Floor",
            "RPG", "PlayerCover", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(s_Names, layerName);
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    // Keeps its values; forces change velocity only (positions are not simulated), and not at all
    // while kinematic. A continuous force counts as one fixed step.
    public sealed class Rigidbody : Component
    {
        public bool isKinematic;

        public float mass = 1f;

        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse:
                    velocity += force / m;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                default:
                    velocity += force * (Time.fixedDeltaTime / m);
                    break;
            }
        }

        // Pushes away from the explosion, full at the centre and fading to nothing at the radius
        // (no fall-off when the radius is 0); upwardsModifier lowers the explosion point.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 away = transform.position - from;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = distance > 1e-6f ? away / distance : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }
    }

    public class Collision
    {
    }
}
