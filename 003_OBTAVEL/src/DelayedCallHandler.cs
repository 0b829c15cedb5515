/*
 * Each method wraps CoroutineHandler.Call and starts it on the shared services object; they differ
 * only in whether an owner can cancel the call, whether it survives a scene switch, and whether it
 * repeats.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Delayed and repeated calls, run by CoroutineHandler (see CoroutineHandler.Call); the
    /// returned routine can be stopped with CoroutineHandler.Stop.
    /// </summary>
    public static class DelayedCallHandler
    {
        /// <summary>
        /// With no owner and persistent set, the call still fires after a scene change; only Stop
        /// cancels it.
        /// </summary>
        public static Coroutine DelayedCall(Action action, float delay, bool realtime = false)
        {
            return CoroutineHandler.Start(CoroutineHandler.Call(null, action, delay, realtime, true, false));
        }

        public static Coroutine Invoke(object owner, Action action, float delay, bool realtime = false, bool persistent = false)
        {
            return CoroutineHandler.Start(CoroutineHandler.Call(owner, action, delay, realtime, persistent, false));
        }

        /// <summary>
        /// Runs every interval until Stop, the owner's destruction, or, unless persistent, a scene
        /// change.
        /// </summary>
        public static Coroutine InvokeRepeating(object owner, Action action, float interval, bool realtime = false, bool persistent = false)
        {
            return CoroutineHandler.Start(CoroutineHandler.Call(owner, action, interval, realtime, persistent, true));
        }
    }
}
