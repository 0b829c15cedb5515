/*
 * Forwards Unity's OnApplicationPause to subscribers through a Runner component, which is added to
 * CoroutineHandler.host on the first subscription.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Raises OnPause(true) when the application is paused and OnPause(false) when it resumes.
    /// </summary>
    public static class PauseManager
    {
        class Runner : MonoBehaviour
        {
            void OnApplicationPause(bool paused)
            {
                if (on_pause != null)
                    on_pause(paused);
            }
        }

        static Action<bool> on_pause;
        static Runner runner;

        public static event Action<bool> OnPause
        {
            add
            {
                // The component is made only once someone listens. The Unity null check also makes
                // it again if the component was destroyed.
                if (!runner)
                    runner = CoroutineHandler.host.AddComponent<Runner>();
                on_pause += value;
            }
            remove { on_pause -= value; }
        }
    }
}
