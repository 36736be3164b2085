// Stand-in for UnityEngine.Object: names, destruction at the end of the frame, cloning and look-ups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality, bool conversion and Equals treat a destroyed object as null. Instantiate rebuilds
    /// a whole GameObject tree through a map from original objects to their copies, and field
    /// references are then pointed into the copy through that map. A plain asset is cloned
    /// shallowly.
    /// </summary>
    public class Object
    {
        string objName = "";
        internal bool destroyed, dying, asset;

        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null && !IsAsset(obj)) EngineHost.pendingDestroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored, so assets are refused even when it is true,
            // whereas Unity destroys them in that case.
            if ((object)obj != null && !IsAsset(obj)) EngineHost.DestroyNow(obj);
        }

        // Loaded assets (templates and placeholders) are not destroyed by the game, as in Unity.
        static bool IsAsset(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (!(obj.asset || go != null && go.transform.root.gameObject.asset)) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            var typed = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }

        public static Object Instantiate(Object original) => Clone(original, null, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Clone(original, null, false, true);
            var go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go == null) return copy;
            go.transform.position = position;
            go.transform.rotation = rotation;
            EngineHost.RefreshTree(go);
            return copy;
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, bool deferActivation = false)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var clone = (Object)original.MemberwiseClone();
                clone.name = original.name + "(Clone)";
                clone.asset = false;
                return clone;
            }
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldSpace);
            if (!deferActivation) EngineHost.RefreshTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.comps.Add(nc);
                map[c] = nc;
                if (nc is MonoBehaviour b) EngineHost.behaviours.Add(b);
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Values, strings and engine object references (remapped into the copy) are copied;
        // arrays and lists only when serialized, as new containers; other references keep the copy's own value.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (dst is Behaviour b) b.enabledValue = ((Behaviour)src).enabledValue;
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(src);
                    var ft = f.FieldType;
                    // Unity copies only serialized fields, but this loop also copies private and
                    // non-serialized value, string and engine-object fields into the clone.
                    if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
                    else if (v is Object o) f.SetValue(dst, map.TryGetValue(o, out var m) ? m : o);
                    else if (v == null) { if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, null); }
                    else if (IsSerialized(f) && v is Array arr)
                    {
                        var na = Array.CreateInstance(ft.GetElementType(), arr.Length);
                        for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                        f.SetValue(dst, na);
                    }
                    else if (IsSerialized(f) && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(ft);
                        foreach (var item in (IList)v) nl.Add(Remap(item, map));
                        f.SetValue(dst, nl);
                    }
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map) => v is Object o && map.TryGetValue(o, out var m) ? m : v;

        internal static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral &&
            (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField), true));
    }
}
