// Stand-in for the Unity engine's event system (UnityEngine.EventSystems), for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>Host helpers: a pointer on a UI object reaches the nearest handler on it or its parents, as in Unity;
    /// what a handler throws is logged and the app goes on.</summary>
    public class EventSystem : UIBehaviour
    {
        public static void Click(GameObject go)
        {
            Press(go);
            Release(go);
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(Data()));
        }

        public static void Press(GameObject go)
        {
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(Data()));
        }

        public static void Release(GameObject go)
        {
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(Data()));
        }

        static void Send<T>(GameObject go, Action<T> send) where T : class
        {
            foreach (T h in Handlers<T>(go))
            {
                try { send(h); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        static PointerEventData Data()
        {
            Vector3 p = Input.mousePosition;
            return new PointerEventData { position = new Vector2(p.x, p.y) };
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (!go.activeInHierarchy)
                return list;
            for (Transform t = go.transform; t != null && list.Count == 0; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.enabled))
                        list.Add(h);
            return list;
        }
    }
}
