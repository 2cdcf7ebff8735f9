// Stand-in for the "Unity Thread Helper" package (UnityThreadHelper, UnityThreading). Not its code; written from this game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityThreading
{
    public class Task { }

    /// <summary>Runs dispatched actions on the main thread in the next frame (Engine.Updating); any thread may dispatch.</summary>
    public class Dispatcher
    {
        private readonly Queue<Action> queue = new Queue<Action>();

        internal Dispatcher()
        {
            Engine.Updating += RunQueued;
        }

        public Task Dispatch(Action action)
        {
            lock (queue) queue.Enqueue(action);
            return new Task();
        }

        /// <summary>Runs what was queued before this frame; actions dispatched meanwhile wait for the next one.</summary>
        private void RunQueued()
        {
            Action[] due;
            lock (queue)
            {
                due = queue.ToArray();
                queue.Clear();
            }
            foreach (var action in due) Engine.Safe(action);
        }

        internal void Clear()
        {
            lock (queue) queue.Clear();
        }
    }
}

public class UnityThreadHelper : MonoBehaviour
{
    private static UnityThreadHelper helper;
    private static readonly UnityThreading.Dispatcher dispatcher = new UnityThreading.Dispatcher();

    static UnityThreadHelper()
    {
        Engine.Resetting += () => { helper = null; dispatcher.Clear(); };
    }

    /// <summary>Creates the helper object once (kept across scene loads). Call it on the main thread.</summary>
    public static void EnsureHelper()
    {
        if (helper != null) return;
        helper = new GameObject("UnityThreadHelper").AddComponent<UnityThreadHelper>();
        DontDestroyOnLoad(helper.gameObject);
    }

    public static UnityThreading.Dispatcher Dispatcher => dispatcher;
}
