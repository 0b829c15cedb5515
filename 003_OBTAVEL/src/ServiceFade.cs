using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// The black screen that scene switches fade through, with the loading UI on it; made on first
    /// use on ServiceContainer's canvas. Receivers are told when the screen begins to darken and
    /// when it is fully visible again.
    /// </summary>
    public class ServiceFade : MonoBehaviour
    {
        static ServiceFade instance;
        static readonly HashSet<IFadeCallbackReceiver> receivers = new HashSet<IFadeCallbackReceiver>();
        CanvasGroup group;
        GameObject loading_ui;

        static ServiceFade Instance
        {
            get
            {
                if (!instance)
                    CanvasConstructor.AddObject("ServiceFade", ServiceContainer.canvas, out RectTransform rect).AddComponent<Linker.ServiceFade>();
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
            gameObject.AddComponent<Image>().color = Color.black;
            group = gameObject.AddComponent<CanvasGroup>();
            group.alpha = 0f;
            group.blocksRaycasts = false;
            loading_ui = CanvasConstructor.AddObject("LoadingUI", (RectTransform)transform, new Vector4(0.2f, 0.1f, 0.8f, 0.1f), new Rect(0f, 0f, 0f, 20f), 0.5f, 0.5f);
            loading_ui.AddComponent<SceneManagement.LoadingIndicator>();
            loading_ui.SetActive(false);
        }

        /// <summary>
        /// An equal receiver added again replaces the one held, so each is told once.
        /// </summary>
        public static void AddReceiver(IFadeCallbackReceiver receiver)
        {
            receivers.Remove(receiver);
            receivers.Add(receiver);
        }

        /// <summary>
        /// Fades the black screen to alpha (1 hides the scene) over duration seconds of real time.
        /// </summary>
        public static Coroutine FadeScreen(float alpha, float duration)
        {
            var fade = Instance;
            if (alpha > fade.group.alpha)
                Tell(receiver => receiver.OnScreenBeganToGetDark());
            fade.group.blocksRaycasts = alpha > 0f;
            Action then = null;
            if (alpha <= 0f)
                then = () => Tell(receiver => receiver.OnScreenBecameFullyVisible());
            return fade.StartCoroutine(Utils.FadeAction(fade.group, alpha, duration, then, true));
        }

        public static void ShowLoadingUI()
        {
            Instance.loading_ui.SetActive(true);
        }

        public static void HideLoadingUI()
        {
            Instance.loading_ui.SetActive(false);
        }

        static void Tell(Action<IFadeCallbackReceiver> call)
        {
            foreach (var receiver in new List<IFadeCallbackReceiver>(receivers))
                call(receiver);
        }
    }
}
