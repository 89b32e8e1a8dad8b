// Stand-in for the Unity engine's Transform: parent/child hierarchy, local and world position/rotation/scale, paths.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp = new Vector3(0, 0, 0);
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = new Vector3(1, 1, 1);

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        /// <summary>
        /// World scale here is the plain component-wise product of the local scales up the parent
        /// chain, with rotations ignored. Unity takes lossyScale from the world matrix, so under a
        /// rotated, non-uniformly scaled parent the two give different values.
        /// </summary>
        internal Vector3 lossyScale { get { return parentT == null ? ls : Mul(parentT.lossyScale, ls); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
        internal Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // moves along the object's own axes
        public void Translate(Vector3 t) { position = position + rotation * t; }
        // euler angles in the object's own frame
        public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(new Vector3(x, y, z)); }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.x == 0 && d.y == 0 && d.z == 0) return;
            rotation = Quaternion.LookRotation(d);
        }

        // re-parenting keeps the world position, rotation and scale, like Unity
        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }
        void SetParent(Transform p)
        {
            if (p == parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 wsc = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                Scene.SetPrefab(gameObject, p.gameObject.isPrefab);
            }
            position = wp; rotation = wr;
            ls = p == null ? wsc : Div(wsc, p.lossyScale);
        }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // relative path "a/b/c" among children (inactive ones included, like Unity)
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }
}
