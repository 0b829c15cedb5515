using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Raises OnKeyPressed when a listened key goes down.
    /// </summary>
    public static class KeyListener
    {
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var key in new List<KeyCode>(keys))
                    if (Input.GetKeyDown(key) && OnKeyPressed != null)
                        OnKeyPressed(key);
            }
        }

        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Runner runner;

        public static event Action<KeyCode> OnKeyPressed;

        /// <summary>
        /// Listens to key and adds handler to OnKeyPressed.
        /// </summary>
        public static void AddKey(KeyCode key, Action<KeyCode> handler)
        {
            keys.Add(key);
            OnKeyPressed += handler;
            if (!runner)
                runner = CoroutineHandler.host.AddComponent<Runner>();
        }
    }
}
