// Stand-in for the Unity engine's Component and Behaviour (UnityEngine), for running the scripts without Unity.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        /// <summary>
        /// A destroyed component still returns its object here, whereas Unity throws
        /// MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return (object)go == null ? null : go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if ((object)go != null) Engine.Refresh(go, false);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && (object)go != null && go.activeInHierarchy; } }
    }
}
