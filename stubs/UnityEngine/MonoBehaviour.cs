// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke, and finding the script's methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Methods named by string are found through reflection and cached per type, name, argument
    /// type and lookup mode, misses included. An exception thrown inside such a method is logged
    /// and turns into a null result. Coroutines go to Coroutines. Invoke timers are entries in
    /// EngineHost.invokes, each holding the owner, the method name, the scaled time it is due and
    /// the repeat rate.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(GetType(), methodName, value, false);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            // As in Unity, a method that returns no IEnumerator is simply called.
            return Call(this, m, value) is IEnumerator e ? Coroutines.Start(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new Invocation { owner = this, methodName = methodName, at = EngineHost.scaledTime + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Any(i => i.owner == this && i.methodName == methodName);

        static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();

        // The script's own method by name (private ones and base classes' included): one taking the value, else one taking nothing.
        internal static MethodInfo FindMethod(Type type, string name, object value, bool noArgsOnly)
        {
            var key = (type, name, value?.GetType(), noArgsOnly);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && !IsEngineBase(t); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToList();
                found = noArgsOnly ? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
                    : value != null && ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) is MethodInfo one ? one
                    : ms.FirstOrDefault(m => m.GetParameters().Length == 0)
                    ?? (value == null ? ms.FirstOrDefault(m => m.GetParameters().Length == 1) : null);
            }
            return methods[key] = found;
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object value)
        {
            try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, null, true);
            return m == null ? null : Call(b, m, null);
        }
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal double at;
        internal float rate;
    }
}
