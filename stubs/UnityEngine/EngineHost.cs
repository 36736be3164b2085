// Stand-in for Unity's player loop, and the one entry added for the host and tests: runs frames (life cycle, coroutines, Invoke, destroys, scene loads) and resets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action<string> SceneLoaded;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
        static readonly List<string> sceneNames = new List<string>();
        internal static int frame;
        internal static bool inFrame, inEndPhase;
        internal static double scaledTime;

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunFrame()
        {
            frame++;
            inFrame = true;
            // Time advances by the fixed Time.step scaled by Time.timeScale, not by measured frame
            // time as in Unity.
            scaledTime += Time.step * Time.timeScale;
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = behaviours.Where(b => b.live && !b.started).ToList();
                if (toStart.Count == 0) break;
                foreach (var b in toStart)
                {
                    if (!b.live || b.started) continue;
                    b.started = true;
                    if (MonoBehaviour.Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame to keep pace with its fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            RunInvokes();
            Coroutines.Resume(false);
            Each("LateUpdate");
            inEndPhase = true;
            Coroutines.Resume(true);
            inEndPhase = false;
            var due = pendingDestroys.Where(p => p.at <= Time.time + 1e-5f).ToList();
            pendingDestroys.RemoveAll(due.Contains);
            foreach (var p in due) DestroyNow(p.obj);
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                LoadScene(load.name, load.additive, load.op);
            }
            inFrame = false;
        }

        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            Resources.Clear();
            roots.Clear(); behaviours.Clear(); pendingDestroys.Clear(); invokes.Clear(); pendingLoads.Clear();
            Coroutines.running.Clear(); sceneNames.Clear();
            frame = 0; scaledTime = 0;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
            QuitRequested = false;
            PlayerPrefs.Forget();
            DeviceState.Reset();
        }

        static void Each(string method)
        {
            foreach (var b in behaviours.ToList())
                if (b.live && b.started) MonoBehaviour.Call(b, method);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                var m = MonoBehaviour.FindMethod(i.owner.GetType(), i.methodName, null, true);
                while (invokes.Contains(i) && scaledTime >= i.at - 1e-6)
                {
                    if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
                    else MonoBehaviour.Call(i.owner, m, null);
                    if (i.rate <= 0f || m == null) invokes.Remove(i);
                    i.at += i.rate;
                }
            }
        }

        internal static void QueueLoad(string name, bool additive, AsyncOperation op) => pendingLoads.Add((name, additive, op));

        /// <summary>
        /// Loading creates no objects, since the stub holds no scene content: a single load only
        /// destroys the roots not marked keep and sets the level name, whereas Unity builds the
        /// scene's objects.
        /// </summary>
        static void LoadScene(string name, bool additive, AsyncOperation op)
        {
            if (!additive)
            {
                foreach (var r in roots.ToList()) if (!r.keep) DestroyNow(r);
                Application.loadedLevelName = name;
            }
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            SceneLoaded?.Invoke(name);
            if (op != null) op.done = true;
            // The level number is the name's position in the order scenes were first loaded since
            // Reset, so the first scene loaded gets 0; Unity passes the scene's build index
            // instead.
            int level = sceneNames.IndexOf(name);
            foreach (var b in behaviours.ToList())
            {
                var m = b.live ? MonoBehaviour.FindMethod(b.GetType(), "OnLevelWasLoaded", level, false) : null;
                if (m != null && m.GetParameters().Length == 1) MonoBehaviour.Call(b, m, level);
            }
        }

        internal static void Quit()
        {
            QuitRequested = true;
            foreach (var b in behaviours.ToList()) if (b.live) MonoBehaviour.Call(b, "OnApplicationQuit");
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var go in Tree(r)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        // Awake once the object is first active, then OnEnable/OnDisable as it becomes live or not.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.dying) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                MonoBehaviour.Call(b, "Awake");
                if (b.destroyed || b.dying) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool shouldLive = active && b.enabledValue;
            if (shouldLive && !b.live) { b.live = true; MonoBehaviour.Call(b, "OnEnable"); }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                if (!active) Coroutines.Stop(b, c => true);
                MonoBehaviour.Call(b, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.comps.ToList()) if (c is MonoBehaviour b) Refresh(b);
            foreach (var t in go.transform.children.ToList()) RefreshTree(t.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed || o.dying) return;
            o.dying = true;
            if (o is GameObject go)
            {
                var all = Tree(go).ToList();
                foreach (var g in all) g.dying = true;
                foreach (var b in all.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList())
                    if (b.live) { b.live = false; Coroutines.Stop(b, c => true); MonoBehaviour.Call(b, "OnDisable"); }
                foreach (var c in all.SelectMany(g => g.comps).ToList()) Kill(c);
                var t = go.transform;
                if (t.parent is null) roots.Remove(go); else t.parent.children.Remove(t);
                foreach (var g in all) g.destroyed = true;
            }
            else if (o is Transform) { o.dying = false; Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.live) { b.live = false; MonoBehaviour.Call(b, "OnDisable"); }
                Kill(c);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.dying = true;
            if (c is MonoBehaviour b)
            {
                Coroutines.Stop(b, x => true);
                invokes.RemoveAll(i => i.owner == (object)b);
                if (b.awoken) MonoBehaviour.Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }
    }
}
