/*
 * Wraps a delegate so that a field can act like an event. += and -= build a new value through
 * Delegate.Combine and Delegate.Remove, comparison with null goes through ==, and Invoke calls the
 * handlers one at a time.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// An event's handlers, invoked so that one handler's exception is logged and the others still
    /// run. A SafeEvent with no handlers equals null.
    /// </summary>
    public struct SafeEvent<T> where T : Delegate
    {
        T handlers;

        public static implicit operator SafeEvent<T>(T handlers)
        {
            return new SafeEvent<T> { handlers = handlers };
        }

        public static SafeEvent<T> operator +(SafeEvent<T> e, T handler)
        {
            // When the handlers are null, Combine yields the new handler alone.
            return (T)Delegate.Combine(e.handlers, handler);
        }

        public static SafeEvent<T> operator -(SafeEvent<T> e, T handler)
        {
            // Removing the last handler leaves null, so the SafeEvent compares equal to null
            // again.
            return (T)Delegate.Remove(e.handlers, handler);
        }

        public static bool operator ==(SafeEvent<T> e, T handler)
        {
            return e.handlers == handler;
        }

        public static bool operator !=(SafeEvent<T> e, T handler)
        {
            return e.handlers != handler;
        }

        public override bool Equals(object obj)
        {
            return obj is SafeEvent<T> && ((SafeEvent<T>)obj).handlers == handlers;
        }

        public override int GetHashCode()
        {
            return handlers == null ? 0 : handlers.GetHashCode();
        }

        public void Invoke(params object[] args)
        {
            if (handlers == null)
                return;
            foreach (var handler in handlers.GetInvocationList())
            {
                try
                {
                    // DynamicInvoke wraps a handler's exception in TargetInvocationException. The
                    // inner exception is logged and the loop goes on to the next handler.
                    handler.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }
}
