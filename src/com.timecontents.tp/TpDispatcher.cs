// Part of the game's own battle library com.timecontents.tp: a hidden object whose Update raises the library's events on the game's main thread.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace com.timecontents.tp.client
{
    internal sealed class TpDispatcher : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> Pending = new ConcurrentQueue<Action>();
        private static TpDispatcher _instance;

        // Called on the main thread when a channel is made; makes the object again after it was destroyed.
        internal static void Ensure()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("TpDispatcher");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TpDispatcher>();
            }
        }

        internal static void Post(Action raise)
        {
            Pending.Enqueue(raise);
        }

        private void Update()
        {
            // Only what is queued when the frame starts is raised, so a handler cannot keep the frame busy.
            Action raise;
            for (int n = Pending.Count; n > 0 && Pending.TryDequeue(out raise); n--)
            {
                try
                {
                    raise();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
