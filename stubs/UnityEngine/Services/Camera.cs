// Stand-in for the Unity engine's Camera, Physics, Ray and colliders (UnityEngine), for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A plain perspective camera: looks along its transform's forward (+z), vertical fieldOfView, aspect from Screen.</summary>
    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    // Falls back to the first enabled camera when none is tagged MainCamera,
                    // whereas Unity's Camera.main gives null in that case.
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float TanHalf { get { return MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float x = (position.x / Screen.width * 2f - 1f) * TanHalf * Aspect * z;
            float y = (position.y / Screen.height * 2f - 1f) * TanHalf * z;
            return transform.position + transform.rotation * new Vector3(x, y, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float x = (local.x / (z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / (z * TanHalf) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }

        static GameObject mouseOver, mouseDown;

        /// <summary>Unity's OnMouseEnter/Exit/Down/Drag messages for the collider under the mouse; run by Input.NextFrame.</summary>
        internal static void SendMouseEvents()
        {
            List<Camera> cameras = new List<Camera>();
            foreach (Camera c in Object.FindObjectsOfType<Camera>())
                if (c.enabled && c.gameObject.activeInHierarchy) cameras.Add(c);
            cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
            GameObject hit = null;
            foreach (Camera c in cameras)
            {
                RaycastHit h;
                if (Physics.Raycast(c.ScreenPointToRay(Input.mousePosition), out h, c.farClipPlane))
                {
                    hit = h.collider.gameObject;
                    break;
                }
            }
            if (mouseOver != hit)
            {
                if (mouseOver != null) Send(mouseOver, "OnMouseExit");
                if (hit != null) Send(hit, "OnMouseEnter");
                mouseOver = hit;
            }
            if (Input.GetMouseButtonDown(0) && hit != null)
            {
                mouseDown = hit;
                Send(hit, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0) && mouseDown != null)
                Send(mouseDown, "OnMouseDrag");
            // No OnMouseOver, OnMouseUp or OnMouseUpAsButton is ever sent, whereas Unity sends
            // those messages as well.
            if (Input.GetMouseButtonUp(0)) mouseDown = null;
        }

        internal static void Send(GameObject go, string message)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled) Engine.Call(b, message);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the (normalized) ray to this collider, or -1.</summary>
        internal abstract float Intersect(Ray ray);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override float Intersect(Ray ray)
        {
            // Into the box's own space (rotation and lossyScale undone); the ray parameter stays the same.
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale;
            Vector3 o = inv * (ray.origin - transform.position);
            Vector3 d = inv * ray.direction;
            float[] lo = { o.x / s.x, o.y / s.y, o.z / s.z }, ld = { d.x / s.x, d.y / s.y, d.z / s.z };
            float[] c = { center.x, center.y, center.z }, e = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (Math.Abs(lo[i] - c[i]) > e[i]) return -1f;
                    continue;
                }
                float t1 = (c[i] - e[i] - lo[i]) / ld[i], t2 = (c[i] + e[i] - lo[i]) / ld[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1f;
            }
            // A ray that starts inside the box hits it at distance 0, whereas Unity's raycasts do
            // not detect a collider that contains the ray's origin.
            return tmin;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>Nearest enabled collider on an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray, float.PositiveInfinity);
        }

        /// <summary>Every hit, nearest first.</summary>
        static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                float t = c.Intersect(ray);
                if (t >= 0f && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
