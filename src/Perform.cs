/*
 * Runs queued delegates on Unity's main thread. OnMainThread enqueues from any thread, and each
 * Perform's Update runs one task under a shared lock.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Perform : MonoBehaviour
{

    static Queue<Task> TaskQueue = new Queue<Task>();
    static object _queueLock = new object();

    void Update()
    {

        lock (_queueLock)
        {
            if (TaskQueue.Count > 0)
            {
                try
                {
                    // A task's exception is swallowed so later tasks still run.
                    TaskQueue.Dequeue()();
                }
                catch (Exception)
                {

                }
            }
        }
    }

    public static void OnMainThread(Task newTask)
    {
        lock (_queueLock)
        {
            // New tasks are dropped while 100 are waiting.
            if (TaskQueue.Count < 100)
            {
                TaskQueue.Enqueue(newTask);
            }
        }
    }
}
