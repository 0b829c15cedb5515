using System;
using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// A coroutine that eases a value from one end to the other over a duration, handing each
    /// frame's value to a setter, then calls its OnComplete action.
    /// </summary>
    public class DoSmoothInstruction : IEnumerator
    {
        readonly Vector3 from, to;
        readonly float duration;
        readonly Action<Vector3> set;
        Action complete;
        float time;

        public DoSmoothInstruction(float from, float to, float duration, Action<float> set)
            : this(new Vector3(from, 0), new Vector3(to, 0), duration, value => set(value.x)) { }

        public DoSmoothInstruction(Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.set = set;
        }

        public DoSmoothInstruction OnComplete(Action complete)
        {
            this.complete = complete;
            return this;
        }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            time += Time.deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            set(Vector3.Lerp(from, to, t * t * (3 - 2 * t)));
            if (time < duration)
                return true;
            if (complete != null)
                complete();
            return false;
        }

        public void Reset()
        {
            time = 0;
        }
    }
}
