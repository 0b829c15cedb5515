/*
 * Slides a language panel in and out while turning an arrow between 0 and 180 degrees, both over
 * sliderDeuration seconds. When the panel opens, it scrolls the list so the current language's
 * toggle is in view. The hidden position is the local origin, and the shown position is offset by
 * the panel size times slide_direction. Init must run, as Start does, before ShowMenu, so children
 * and the shown state are set.
 */
using UnityEngine;

namespace OBTAVEL.Localization
{
    [AddComponentMenu("UI/OBTAVEL/Sliding Language Panel")]
    [DisallowMultipleComponent]
    public class SlidingPanel : MonoBehaviour
    {
        protected bool sliderShown;
        /// <summary>
        /// Set when a slide starts and cleared by whichever of the two animations completes first.
        /// </summary>
        protected bool isMoving;

        protected RectTransform Slider;

        public RectTransform Rotator;
        public UnityEngine.UI.ScrollRect scroller;

        private LangToggle[] children;

        [Tooltip("Set y = 1 to slide up or y = -1 to slide down")]
        public Vector2 slide_direction;

        public bool default_hidden = true;
        public float sliderDeuration = 0.5f;

        protected void Awake()
        {
            Slider = GetComponent<RectTransform>();
            if (!scroller)
            {
                scroller = GetComponentInChildren<UnityEngine.UI.ScrollRect>();
            }
        }

        public virtual void Init()
        {
            if (scroller)
            {
                // Passing false collects only active toggles, so languages that LangToggle
                // deactivated are left out of the scroll position.
                children = scroller.content.GetComponentsInChildren<LangToggle>(false);
            }
            else
            {
                Debug.Log("Scroller is null, not language panel");
            }

            if (Rotator)
                Rotator.localRotation = Quaternion.identity;
            isMoving = false;
            sliderShown = !default_hidden;
            if (Slider && default_hidden)
            {
                Slider.localPosition = GetSlidingTarget(sliderShown, Slider);
            }
        }

        protected void Start()
        {
            Init();
        }

        public void ShowMenu()
        {
            if (isMoving)
            {
                // Stops every coroutine on this component, so a reversed slide starts from
                // wherever the current one stopped.
                StopAllCoroutines();
            }
            sliderShown = !sliderShown;

            if (sliderShown && scroller != null && children != null && children.Length > 0)
            {
                var current = Languages.Languages.GetLanguage();

                int active_button = -1;
                for (int i = 0; i < children.Length; i++)
                {
                    if (children[i].lang == current)
                    {
                        active_button = i;
                        break;
                    }
                }

                if (active_button >= 0)
                {
                    // delayed fix to properly place scroll panel after all come visible.
                    NextFrameCall.Add(() => ScrollToActive(GetScrollPos(active_button)));
                }
            }

            isMoving = true;
            if (Rotator != null)
                StartCoroutine(new DoSmoothInstruction(Rotator.localEulerAngles.z, sliderShown ? 180.0f : 0.0f, sliderDeuration, zAngle => Rotator.localEulerAngles = new Vector3(0.0f, 0.0f, zAngle)).OnComplete(OnStopMove));

            if (Slider != null)
                StartCoroutine(new DoSmoothInstruction(Slider.localPosition, GetSlidingTarget(sliderShown, Slider), sliderDeuration, pos => Slider.localPosition = pos).OnComplete(OnStopMove));
        }

        private void OnStopMove()
        {
            isMoving = false;
        }

        private Vector2 GetSlidingTarget(bool show, RectTransform t)
        {
            // With a 300x400 panel and direction (0, 1), shown is (0, 400) and hidden is (0, 0).
            return new Vector2(show ? t.rect.width * slide_direction.x : 0.0f, show ? t.rect.height * slide_direction.y : 0.0f);
        }

        /// <summary>
        /// Gives the item's position as a fraction of the list: with 5 toggles, index 2 gives 0.5;
        /// a list of zero or one item gives 1.
        /// </summary>
        private float GetScrollPos(int active_item)
        {
            float percent;
            if (children.Length <= 1)
            {
                percent = 1;
            }
            else
            {
                percent = (float) active_item / ( (float) children.Length - 1);
            }
            return percent;
        }

        private void ScrollToActive(float pos)
        {
            // A vertical normalized position of 1 is the top, so it is inverted: item 0 (pos 0)
            // scrolls to the top.
            if (scroller.vertical)
                scroller.verticalNormalizedPosition = (1.0f - pos);
            if (scroller.horizontal)
                scroller.horizontalNormalizedPosition = pos;
        }
    }
}
