using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Switches scenes behind a ServiceFade fade. On each switch, once the screen is dark, the
    /// registered scene offers are asked, lowest priority first; an offer that takes the switch
    /// has its own scene loaded first, and the asked scene stays the target scene.
    /// </summary>
    public class SceneLoaderBase
    {
        const float default_fade_duration = 0.5f;
        static readonly List<ISceneOffer> offers = new List<ISceneOffer>();
        static string target_scene;
        static TransitionHandler running;

        public static event Action<float> OnLoadProgressChange;

        /// <summary>
        /// Creates every [InitializeSceneOffer] offer and registers those valid and not empty.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void InitializeOffers()
        {
            offers.Clear();
            running = null;
            foreach (var type in typeof(SceneLoaderBase).Assembly.GetTypes())
                if (type.IsDefined(typeof(InitializeSceneOfferAttribute), false))
                {
                    var offer = (ISceneOffer)Activator.CreateInstance(type);
                    if (offer.IsValid() && !offer.IsEmpty())
                        AddOffer(offer);
                }
        }

        public static string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        public static string GetTargetSceneName()
        {
            return target_scene;
        }

        public static void SetTargetScene(string scene_name)
        {
            target_scene = scene_name;
        }

        public static T FindOffer<T>() where T : class, ISceneOffer
        {
            foreach (var offer in offers)
                if (offer is T found)
                    return found;
            return null;
        }

        /// <summary>
        /// Registers offer after those of a lower or the same priority.
        /// </summary>
        public static void AddOffer(ISceneOffer offer)
        {
            int index = offers.FindIndex(other => other.priority > offer.priority);
            offers.Insert(index < 0 ? offers.Count : index, offer);
        }

        /// <summary>
        /// Starts a switch to scene_name, unless a transition is under way: then that one is returned.
        /// </summary>
        /// <param name="fade_duration">Seconds of each fade; below 0, the default. NONE fades for no time, so the fade's receivers still hear the switch.</param>
        public static TransitionHandler SwitchToScene(string scene_name, TransitionMethod transition_type = TransitionMethod.Simple,
            float fade_duration = -1f, LoadSceneMode scene_load_mode = LoadSceneMode.Single)
        {
            return Run(transition_type != TransitionMethod.NONE ? fade_duration : 0f,
                Load(scene_name, transition_type == TransitionMethod.Scene, scene_load_mode));
        }

        /// <summary>
        /// Fades out, calls on_screen_obscured then show_ads (either may be null), and fades in.
        /// </summary>
        public static TransitionHandler SimulateTransition(Action on_screen_obscured, Action show_ads, float override_duration)
        {
            return Run(override_duration, Call(on_screen_obscured, show_ads));
        }

        static TransitionHandler Run(float duration, IEnumerator while_dark)
        {
            if (running != null && running.keepWaiting)
                return running;
            running = new TransitionHandler();
            CoroutineHandler.Start(Transition(running, duration < 0f ? default_fade_duration : duration, while_dark));
            return running;
        }

        static IEnumerator Transition(TransitionHandler handler, float duration, IEnumerator while_dark)
        {
            yield return ServiceFade.FadeScreen(1f, duration);
            yield return while_dark;
            yield return ServiceFade.FadeScreen(0f, duration);
            handler.done = true;
        }

        static IEnumerator Load(string scene_name, bool show_loading, LoadSceneMode mode)
        {
            string current = GetCurrentSceneName();
            target_scene = scene_name;
            foreach (var offer in offers.ToArray())
                if (offer.TryShow(current, scene_name) == OfferReply.Break)
                {
                    scene_name = offer.OfferScene() ?? scene_name;
                    break;
                }

            if (show_loading)
                ServiceFade.ShowLoadingUI();
            var operation = SceneManager.LoadSceneAsync(scene_name, mode);
            while (!operation.isDone)
            {
                ReportProgress(operation.progress);
                yield return null;
            }
            ReportProgress(1f);
            if (show_loading)
                ServiceFade.HideLoadingUI();
        }

        static IEnumerator Call(Action on_screen_obscured, Action show_ads)
        {
            if (on_screen_obscured != null)
                on_screen_obscured();
            if (show_ads != null)
                show_ads();
            yield break;
        }

        static void ReportProgress(float progress)
        {
            if (OnLoadProgressChange != null)
                OnLoadProgressChange(progress);
        }
    }
}
