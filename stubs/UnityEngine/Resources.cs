// Stand-in for UnityEngine.Resources: blank templates and placeholders instead of the game's assets, and the blank-field rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, Type> scripts;
        static int scannedAssemblies;
        static readonly List<Type> filling = new List<Type>();

        // An untyped load names its asset type by its top folder; everything else is a prefab.
        static readonly Dictionary<string, string> folderTypes = new Dictionary<string, string>
        {
            { "Sounds", "AudioClip" }, { "Animations", "AnimationClip" }, { "PhysicMaterials", "PhysicMaterial" }
        };

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Unity returns null when no asset exists at the path; this stub instead builds a blank
        /// GameObject, component or asset named after the last path segment (null only for abstract
        /// or constructor-less types) and caches it by type and path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == null || type == typeof(Object))
            {
                folderTypes.TryGetValue(path.Split('/')[0], out var typeName);
                type = typeName == null ? null : typeof(Object).Assembly.GetType("UnityEngine." + typeName);
                type = type ?? typeof(GameObject);
            }
            var key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out var found)) return found;
            var shortName = path.Substring(path.LastIndexOf('/') + 1);
            Object made;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(shortName);
                EngineHost.roots.Remove(go);
                go.asset = true;
                var script = path.StartsWith("Prefabs/") ? Script(shortName) : null;
                if (script != null) go.AddComponent(script);
                made = type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
            }
            else made = Blank(type, path);
            if (made != null) made.asset = true;
            return loaded[key] = made;
        }

        /// <summary>
        /// LoadAll gives an empty array whatever the path and type, unlike Unity, which returns
        /// every matching asset in the folder.
        /// </summary>
        public static Object[] LoadAll(string path, Type type) => new Object[0];
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };

        internal static void Clear()
        {
            foreach (var o in loaded.Values.ToList()) EngineHost.DestroyNow(o is Component c ? c.gameObject : o);
            loaded.Clear();
        }

        // The game's (or a plug-in's) MonoBehaviour of that simple name, across the loaded assemblies.
        static Type Script(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (scripts == null || assemblies.Length != scannedAssemblies)
            {
                scannedAssemblies = assemblies.Length;
                scripts = new Dictionary<string, Type>();
                foreach (var a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) scripts[t.Name] = t;
                }
            }
            return scripts.TryGetValue(name, out var s) ? s : null;
        }

        // A blank asset of that type (texture, clip, font, material...), made by its plainest constructor.
        internal static Object Blank(Type type, string name)
        {
            if (type.IsAbstract) return null;
            var ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return null;
            var args = ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var o = (Object)ctor.Invoke(args);
            o.name = name;
            return o;
        }

        // Blank-field rule: a serialized field of object type that nothing set gets a blank child object
        // (or blank asset) named after the field; null serialized arrays, lists and strings become empty.
        internal static void FillBlankFields(MonoBehaviour b)
        {
            // Unity leaves an unassigned object reference null; this stub fills it with a blank
            // child or asset, skipping a type that is already being filled and stopping once four
            // fills are nested.
            for (var t = b.GetType(); t != null && !Object.IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (!Object.IsSerialized(f) || f.GetValue(b) != null) continue;
                    if (ft == typeof(string)) f.SetValue(b, "");
                    else if (ft.IsArray) f.SetValue(b, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(ft));
                    else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !Object.IsEngineBase(ft)
                        && !filling.Contains(ft) && filling.Count < 4)
                        f.SetValue(b, BlankFor(b, f.Name, ft));
                }
        }

        static Object BlankFor(MonoBehaviour owner, string name, Type type)
        {
            if (!(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return Blank(type, name);
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            filling.Add(type);
            try { return child.AddComponent(type); }
            finally { filling.RemoveAt(filling.Count - 1); }
        }
    }
}
