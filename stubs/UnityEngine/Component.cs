// Stand-in for UnityEngine.Component and Behaviour: the owner object, look-ups and messages, the enabled switch.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value) => go.BroadcastMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour b) EngineHost.Refresh(b);
            }
        }
        public bool isActiveAndEnabled => enabledValue && go != null && go.activeInHierarchy;
    }
}
