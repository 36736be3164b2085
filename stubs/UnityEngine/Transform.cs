// Stand-in for UnityEngine.Transform: the parent/child hierarchy, path look-up and local/world placement.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        /// <summary>
        /// lossyScale is private in this stub, unlike Unity, where it is a public read-only
        /// property.
        /// </summary>
        Vector3 lossyScale => parentT is null ? localScale : Mul(parentT.lossyScale, localScale);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        Vector3 TransformPoint(Vector3 p) => position + rotation * Mul(lossyScale, p);
        Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentT is null ? EngineHost.roots.IndexOf(gameObject) : parentT.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            var t = this;
            foreach (var seg in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == seg)) == null) return null;
            return t;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            bool wasActive = gameObject.activeInHierarchy;
            var wp = position; var wr = rotation; var ws = lossyScale;
            if (parentT is null) EngineHost.roots.Remove(gameObject); else parentT.children.Remove(this);
            parentT = p;
            if (p is null) { if (!gameObject.asset) EngineHost.roots.Add(gameObject); }
            else p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = p is null ? ws : Div(ws, p.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy) EngineHost.RefreshTree(gameObject);
        }
    }
}
