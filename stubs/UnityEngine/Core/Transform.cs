// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine), for running the scripts without Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 lp = Vector3.zero;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        internal void CopyFrom(Transform old)
        {
            go = old.go;
            lp = old.lp;
            lr = old.lr;
            ls = old.ls;
            parentT = old.parentT;
            children = old.children;
            foreach (Transform c in children) c.parentT = this;
            if ((object)parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
        }

        // A copy for Instantiate: same local values, no parent, no children yet.
        internal Transform CloneLocal(GameObject owner)
        {
            Transform t = (Transform)ShallowCopy();
            t.go = owner;
            t.parentT = null;
            t.children = new List<Transform>();
            return t;
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == (object)parentT) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool wasActive = go.activeInHierarchy;
            if ((object)parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(go);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
            else if (!go.isAsset) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = (object)p == null ? ws : Divide(ws, p.lossyScale);
            }
            if (wasActive != go.activeInHierarchy) Engine.Refresh(go, true);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting inside the loop neither skips nor
        /// repeats a child, whereas Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return lr.eulerAngles; }
            set { lr = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? lr : parentT.rotation * lr; }
            set { lr = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies the scales per axis and ignores rotation, whereas Unity derives lossyScale
        /// from the world matrix, so the two differ under rotated parents with uneven scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = lp + lr * Vector3.Scale(ls, p);
            return (object)parentT == null ? inParent : parentT.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = (object)parentT == null ? p : parentT.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(lr) * (inParent - lp), ls);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>Kept as the local position's x and y (anchors and pivot at the parent's centre).</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
