// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components, messages and scene look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfValue = true, keep;
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            EngineHost.roots.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity rejects a tag that is not defined in the
        /// project's tag list with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored; Unity only allows layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy =>
            !destroyed && activeSelfValue && (tr.parent is null ? !asset : tr.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            EngineHost.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// No check is made on whether the type may be added, so a second Transform or a duplicate
        /// of a single-instance component is simply added, where Unity refuses it with an error and
        /// returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineHost.behaviours.Add(b);
                Resources.FillBlankFields(b);
                EngineHost.Refresh(b);
            }
            return c;
        }

        // scope: 0 this object, 1 with its children
        internal IEnumerable<Component> Found(Type type, int scope, bool includeInactive)
        {
            if (!includeInactive && scope != 0 && !activeInHierarchy) yield break;
            foreach (var c in comps.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            if (scope == 1)
                foreach (var child in tr.children.ToArray())
                    foreach (var c in child.gameObject.Found(type, 1, includeInactive)) yield return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Found(type, 0, true).FirstOrDefault();
        public T[] GetComponents<T>() => Found(typeof(T), 0, true).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Found(type, 1, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Found(typeof(T), 1, includeInactive).Cast<T>().ToArray();

        public void SendMessage(string methodName) => Deliver(methodName, null, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string methodName, object value) => Deliver(methodName, value, SendMessageOptions.RequireReceiver, 0);
        public void SendMessage(string methodName, SendMessageOptions options) => Deliver(methodName, null, options, 0);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(methodName, value, options, 0);
        public void BroadcastMessage(string methodName) => Deliver(methodName, null, SendMessageOptions.RequireReceiver, 1);
        public void BroadcastMessage(string methodName, object value) => Deliver(methodName, value, SendMessageOptions.RequireReceiver, 1);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Deliver(methodName, value, options, 1);

        // Messages reach every MonoBehaviour (enabled or not) on active objects only, private methods included.
        void Deliver(string methodName, object value, SendMessageOptions options, int scope)
        {
            bool received = false;
            foreach (MonoBehaviour b in Found(typeof(MonoBehaviour), scope, false).ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                var m = MonoBehaviour.FindMethod(b.GetType(), methodName, value, false);
                if (m == null) continue;
                received = true;
                // As in Unity, a receiver that returns an IEnumerator runs as a coroutine.
                if (MonoBehaviour.Call(b, m, value) is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            bool absolute = name.StartsWith("/");
            var segs = name.TrimStart('/').Split('/');
            foreach (var go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != segs[segs.Length - 1]) continue;
                var t = go.transform;
                int i = segs.Length - 1;
                while (i >= 0 && t != null && t.name == segs[i]) { t = t.parent; i--; }
                if (i < 0 && (!absolute || t == null)) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineHost.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
