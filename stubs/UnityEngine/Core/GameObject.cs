// Stand-in for the Unity engine's GameObject (UnityEngine), for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Quad is defined here, with the same value 5 that Unity gives it; Unity also defines
    /// Sphere, Capsule, Cylinder, Cube and Plane.
    /// </summary>
    public enum PrimitiveType
    {
        Quad = 5
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset;       // a registered prefab (or part of one): out of the scene
        internal bool dontDestroy;   // on a root: survives scene loads
        bool active = true;

        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            if (!isAsset) Engine.roots.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        internal void SetActiveFlag(bool value)
        {
            active = value;
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return active && ((object)p == null || p.go.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this, true);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                // A UI object: its Transform becomes a RectTransform in place.
                Transform old = transform;
                RectTransform rt = new RectTransform();
                rt.CopyFrom(old);
                components[0] = rt;
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Refresh(this, false);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in g.transform.children)
                CollectInChildren(child.go, includeInactive, found);
        }

        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            // This stub adds only a MeshRenderer, unlike Unity, whose CreatePrimitive also adds a
            // MeshFilter holding the mesh and a collider.
            g.AddComponent(typeof(MeshRenderer));
            return g;
        }
    }
}
