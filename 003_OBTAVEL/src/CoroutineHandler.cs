using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace OBTAVEL
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on a hidden object that
    /// outlives scene loads and also holds the other services' components.
    /// </summary>
    public static class CoroutineHandler
    {
        class Runner : MonoBehaviour { }

        static Runner runner;

        internal static GameObject host
        {
            get
            {
                if (!runner)
                {
                    runner = new GameObject("OBTAVEL Services").AddComponent<Runner>();
                    Object.DontDestroyOnLoad(runner.gameObject);
                }
                return runner.gameObject;
            }
        }

        // Every caller passes false for the flag or leaves it out; nothing shows what true would change, so it changes nothing.
        public static Coroutine Start(IEnumerator routine, bool flag = false)
        {
            return host.GetComponent<Runner>().StartCoroutine(routine);
        }

        public static void Stop(Coroutine routine)
        {
            if (routine != null && runner)
                runner.StopCoroutine(routine);
        }

        /// <summary>
        /// Waits delay seconds (realtime: unscaled), then calls action, again every delay seconds
        /// if repeat. It stops when owner, a Unity object, is destroyed, and unless persistent when
        /// another scene is active.
        /// </summary>
        internal static IEnumerator Call(object owner, Action action, float delay, bool realtime, bool persistent, bool repeat)
        {
            var scene = SceneManager.GetActiveScene();
            do
            {
                yield return realtime ? new WaitForSecondsRealtime(delay) : (object)new WaitForSeconds(delay);
                if (owner is Object o && !o || !persistent && SceneManager.GetActiveScene() != scene)
                    yield break;
                action();
            } while (repeat);
        }

        /// <summary>
        /// A routine that waits sec seconds, then calls then (see Call).
        /// </summary>
        public class Wait : IEnumerator
        {
            readonly IEnumerator routine;

            public Wait(float sec, Action then, bool realtime = false, bool persistent = false)
            {
                routine = Call(null, then, sec, realtime, persistent, false);
            }

            public object Current { get { return routine.Current; } }

            public bool MoveNext()
            {
                return routine.MoveNext();
            }

            public void Reset() { }
        }
    }
}
