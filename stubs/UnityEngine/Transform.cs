// Stand-in for the Unity engine: Transform and RectTransform (local pose stored, world pose computed through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentT is null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? lr : parentT.rotation * lr; }
            set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t.parentT is null))
                    t = t.parentT;
                return t;
            }
        }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here; Unity throws
        /// its own out-of-bounds exception instead.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        // By index over the live list, as Unity's enumerator does.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; !(t is null); t = t.parentT)
                if (ReferenceEquals(t, this))
                    return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                ls = p is null ? scale : Divide(scale, p.lossyScale);
            }
            Host.Refresh(go);
        }

        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        internal void CopyPose(Transform s)
        {
            lp = s.lp;
            lr = s.lr;
            ls = s.ls;
            if (this is RectTransform r && s is RectTransform sr)
            {
                r.anchoredPosition = sr.anchoredPosition;
                r.sizeDelta = sr.sizeDelta;
            }
        }

        // AddComponent<RectTransform>: the new transform takes this one's place, pose, parent and children.
        internal void ReplaceWith(Transform r)
        {
            r.CopyPose(this);
            r.parentT = parentT;
            if (!(parentT is null))
                parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (Transform c in children)
                c.parentT = r;
            r.children.AddRange(children);
            children.Clear();
            parentT = null;
            r.go = go;
            go.components[0] = r;
            Host.components.Add(r);
            destroyed = true;
        }

        // Direct children per segment, inactive ones included.
        public Transform Find(string n) { return FindPath(n.Split('/'), 0); }

        internal Transform FindPath(string[] parts, int i)
        {
            // A trailing slash ("Bg/Watch/") ends the path at the object before it.
            if (i == parts.Length || (i == parts.Length - 1 && parts[i].Length == 0))
                return this;
            foreach (Transform c in children)
            {
                Transform found = c.go.name == parts[i] ? c.FindPath(parts, i + 1) : null;
                if (!(found is null))
                    return found;
            }
            return null;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return parentT is null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentT is null ? p : parentT.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }
        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain stored value in this stub; in Unity it is derived from the anchors and setting
        /// it also moves localPosition, which here stays apart.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
