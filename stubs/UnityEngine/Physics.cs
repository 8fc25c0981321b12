// Stand-in for UnityEngine.Physics, RaycastHit, Collider, BoxCollider and Space: queries test the enabled BoxColliders of active objects (oriented boxes, no simulation).
using System;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Uses layer mask -1, so objects on the Ignore Raycast layer are hit too. Unity's default
        /// mask for this overload leaves that layer out. SphereCast below does the same.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, -1);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (BoxCollider box in Boxes(layerMask))
            {
                Transform t = box.transform;
                Vector3 local = t.InverseTransformPoint(position);
                Vector3 half = box.size * 0.5f;
                Vector3 closest = new Vector3(
                    Mathf.Clamp(local.x, box.center.x - half.x, box.center.x + half.x),
                    Mathf.Clamp(local.y, box.center.y - half.y, box.center.y + half.y),
                    Mathf.Clamp(local.z, box.center.z - half.z, box.center.z + half.z));
                if ((t.TransformPoint(closest) - position).sqrMagnitude <= radius * radius) return true;
            }
            return false;
        }

        private static System.Collections.Generic.IEnumerable<BoxCollider> Boxes(int layerMask)
        {
            foreach (Object found in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                BoxCollider box = (BoxCollider)found;
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0) yield return box;
            }
        }

        private static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool hit = false;
            float nearest = maxDistance;
            foreach (BoxCollider box in Boxes(layerMask))
            {
                Transform t = box.transform;
                Vector3 scale = t.lossyScale;
                Vector3 localOrigin = t.InverseTransformPoint(origin);
                Vector3 localDir = t.InverseTransformDirection(dir);
                localDir = new Vector3(localDir.x / scale.x, localDir.y / scale.y, localDir.z / scale.z);
                // The box is widened by the radius on each axis, so the sphere is swept as a cube.
                // Near edges and corners this reports hits that Unity's exact sphere sweep would
                // miss.
                Vector3 half = box.size * 0.5f + new Vector3(radius / Math.Abs(scale.x), radius / Math.Abs(scale.y), radius / Math.Abs(scale.z));
                float enter = 0f;
                float exit = float.PositiveInfinity;
                int axis = -1;
                float sign = 0f;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? localOrigin.x : i == 1 ? localOrigin.y : localOrigin.z;
                    float d = i == 0 ? localDir.x : i == 1 ? localDir.y : localDir.z;
                    float c = i == 0 ? box.center.x : i == 1 ? box.center.y : box.center.z;
                    float h = i == 0 ? half.x : i == 1 ? half.y : half.z;
                    if (Math.Abs(d) < 1e-12f)
                    {
                        miss = o < c - h || o > c + h;
                        continue;
                    }
                    float t1 = (c - h - o) / d;
                    float t2 = (c + h - o) / d;
                    float s = -1f;
                    if (t1 > t2)
                    {
                        float tmp = t1;
                        t1 = t2;
                        t2 = tmp;
                        s = 1f;
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        axis = i;
                        sign = s;
                    }
                    exit = Math.Min(exit, t2);
                    miss = enter > exit;
                }
                if (miss || enter > nearest) continue;

                // When the origin starts inside the widened box, axis stays -1 and the cast
                // returns a hit at distance 0 with normal -dir. Unity's casts ignore colliders
                // they start inside.
                Vector3 localNormal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : axis == 2 ? new Vector3(0f, 0f, sign) : -dir;
                if (axis >= 0) localNormal = t.TransformDirection(new Vector3(localNormal.x / scale.x, localNormal.y / scale.y, localNormal.z / scale.z)).normalized;
                nearest = enter;
                hit = true;
                hitInfo.distance = enter;
                hitInfo.point = origin + dir * enter;
                hitInfo.normal = localNormal;
                hitInfo.collider = box;
            }
            return hit;
        }
    }
}
