using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace OBTAVEL
{
    public static class Utils
    {
        public static RuntimePlatform GetTargetPlatform()
        {
            return Application.platform;
        }

        /// <summary>
        /// A player can't save assets, so the asset at path is made in memory only.
        /// </summary>
        public static T CreateScriptableAsset<T>(string path) where T : ScriptableObject
        {
            return ScriptableObject.CreateInstance<T>();
        }

        public static void LogException(this Exception e, string message)
        {
            Debug.LogError(message + "\n" + e);
        }

        /// <summary>
        /// True when no time is stored under key, or span has passed since the stored time.
        /// </summary>
        public static bool HasTimePassed(string key, TimeSpan span)
        {
            long ticks;
            return !long.TryParse(PlayerPrefs.GetString(key, ""), out ticks) || DateTime.UtcNow - new DateTime(ticks) >= span;
        }

        public static void SetCurrentTimeToPref(string key)
        {
            PlayerPrefs.SetString(key, DateTime.UtcNow.Ticks.ToString());
        }

        /// <summary>
        /// The MD5 hash of text's UTF-8 bytes, in lower-case hex.
        /// </summary>
        public static string Md5Sum(string text)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        public static T[] CopyAndAddToEnd<T>(T[] array, T item)
        {
            var result = new T[array.Length + 1];
            array.CopyTo(result, 0);
            result[array.Length] = item;
            return result;
        }

        /// <summary>
        /// Fades group's alpha to alpha over duration seconds (realtime: unscaled), then calls then.
        /// </summary>
        public static IEnumerator FadeAction(CanvasGroup group, float alpha, float duration, Action then, bool realtime)
        {
            float from = group.alpha;
            for (float time = 0; time < duration; time += realtime ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                group.alpha = Mathf.Lerp(from, alpha, time / duration);
                yield return null;
            }
            group.alpha = alpha;
            if (then != null)
                then();
        }

        /// <summary>
        /// The length in seconds of animator's clip named name, or 0 when it has none.
        /// </summary>
        public static float GetCurrentClipLength(this Animator animator, string name)
        {
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
                if (clip.name == name)
                    return clip.length;
            return 0;
        }

        public static T ToEnum<T>(string name, T fallback) where T : struct
        {
            T value;
            return Enum.TryParse(name, out value) ? value : fallback;
        }

        /// <summary>
        /// Where the screen's aspect stands from min (0) to max (1); beyond them it goes past 0 or 1.
        /// </summary>
        public static float GetAspectDelta(float min, float max)
        {
            return ((float)Screen.width / Screen.height - min) / (max - min);
        }

        /// <summary>
        /// Shuffles list in place with the engine's random numbers, or with .NET's if system_random.
        /// </summary>
        public static void Shuffle<T>(this List<T> list, bool system_random)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = system_random ? random.Next(i + 1) : UnityEngine.Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        static readonly System.Random random = new System.Random();
    }
}
