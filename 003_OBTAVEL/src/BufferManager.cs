using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Values handed from scene to scene while the player runs, such as the age chosen in the menu.
    /// </summary>
    public static class BufferManager
    {
        static readonly Dictionary<BufferManagerData.Vars, object> vars = new Dictionary<BufferManagerData.Vars, object>();

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Clear()
        {
            vars.Clear();
        }

        public static void SetVar<T>(BufferManagerData.Vars key, T value)
        {
            vars[key] = value;
        }

        /// <summary>
        /// The value last set under key. While none is set, storageIndex as a T: 0 by default, and
        /// -1 for a caller that asks whether a value is stored.
        /// </summary>
        public static T GetVar<T>(BufferManagerData.Vars key, int storageIndex = 0)
        {
            object value;
            return vars.TryGetValue(key, out value) ? (T)value : (T)Convert.ChangeType(storageIndex, typeof(T));
        }
    }
}
