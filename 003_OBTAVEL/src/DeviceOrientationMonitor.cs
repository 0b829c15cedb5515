/*
 * Checks the screen's shape each frame and calls the subscribers whenever its wider side switches.
 * The first subscriber adds the checking component to the shared services object, which outlives
 * scene loads. Its Awake records the starting shape, so that shape raises no call.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Raises OnOrientationChanged when the screen turns between portrait and landscape.
    /// </summary>
    public static class DeviceOrientationMonitor
    {
        class Runner : MonoBehaviour
        {
            bool landscape;

            void Awake()
            {
                landscape = Screen.width > Screen.height;
            }

            void Update()
            {
                // A square screen counts as portrait, since its width does not exceed its height.
                if (landscape == Screen.width > Screen.height)
                    return;
                landscape = !landscape;
                if (on_orientation_changed != null)
                    on_orientation_changed();
            }
        }

        static Action on_orientation_changed;
        static Runner runner;

        public static event Action OnOrientationChanged
        {
            add
            {
                if (!runner)
                    runner = CoroutineHandler.host.AddComponent<Runner>();
                on_orientation_changed += value;
            }
            remove { on_orientation_changed -= value; }
        }
    }
}
