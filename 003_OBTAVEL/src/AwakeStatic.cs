using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Marks a static method that sets its class up when the player starts. The method calls Done
    /// first; the methods of a class already done in this start are not run again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AwakeStatic : Attribute
    {
        static readonly HashSet<Type> done = new HashSet<Type>();
        readonly bool after_scene_load;

        /// <param name="after_scene_load">Run once the first scene has loaded instead of before.</param>
        public AwakeStatic(bool after_scene_load)
        {
            this.after_scene_load = after_scene_load;
        }

        public static void Done(Type type)
        {
            done.Add(type);
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void BeforeSceneLoad()
        {
            done.Clear();
            Run(false);
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void AfterSceneLoad()
        {
            Run(true);
        }

        static void Run(bool after_scene_load)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var type in typeof(AwakeStatic).Assembly.GetTypes())
                foreach (var method in type.GetMethods(flags))
                {
                    var attribute = method.GetCustomAttribute<AwakeStatic>();
                    if (attribute == null || attribute.after_scene_load != after_scene_load || done.Contains(type))
                        continue;
                    try
                    {
                        method.Invoke(null, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                }
        }
    }
}
