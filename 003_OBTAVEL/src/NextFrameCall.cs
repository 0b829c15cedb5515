/*
 * Queues actions tagged with the frame they were added in. Each Update, a Runner component on
 * CoroutineHandler.host takes those from earlier frames under a lock shared with Add, then runs
 * them outside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Calls actions on the main thread in the next frame. Add may be called from any thread once
    /// the player has started.
    /// </summary>
    public static class NextFrameCall
    {
        class Runner : MonoBehaviour
        {
            void Update()
            {
                List<KeyValuePair<int, Action>> due;
                lock (calls)
                {
                    // Only calls from an earlier frame are due, so an action added during this
                    // frame, even by a due action, waits for the next frame.
                    due = calls.FindAll(call => call.Key < Time.frameCount);
                    calls.RemoveAll(call => call.Key < Time.frameCount);
                }
                foreach (var call in due)
                {
                    // Each call is caught on its own, so one throwing action is logged and the
                    // rest still run.
                    try
                    {
                        call.Value();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        static readonly List<KeyValuePair<int, Action>> calls = new List<KeyValuePair<int, Action>>();
        static Runner runner;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            if (!runner)
                runner = CoroutineHandler.host.AddComponent<Runner>();
        }

        public static void Add(Action action)
        {
            lock (calls)
                calls.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
            Init();
        }

        public static void SavePrefs()
        {
            Add(PlayerPrefs.Save);
        }
    }
}
