/*
 * In Awake, adjusts an orthographic camera's size once so scenes built for a default ratio (16:9)
 * still fit other screens, then removes the component. It measures the long-side to short-side
 * ratio and finds the first entry in aspects whose ratio does not exceed it. It then uses that
 * entry's type as a blend fraction in SizeForAspect.
 */
using UnityEngine;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [RequireComponent (typeof(Camera))]
    [AddComponentMenu("Miscellaneous/Smart Aspect Ratio")]
    public class SmartAspectRatio : MonoBehaviour
    {

        [System.Serializable]
        public struct Aspect
        {
            public int x;
            public int y;
            /// <summary>
            /// Used as the blend fraction in SizeForAspect: 0 leaves the size unchanged, 1 goes
            /// halfway, 2 fully compensates.
            /// </summary>
            public float type;

            public Aspect(int x, int y, float fraction)
            {
                this.x = x;
                this.y = y;
                this.type = fraction;
            }
        }

        public int defaultAspectX = 16;
        public int defaultAspectY = 9;
        /// <summary>
        /// Ordered from widest to narrowest (about 2.05 down to 1.33), because the search stops at
        /// the first ratio the screen reaches or exceeds.
        /// </summary>
        public Aspect[] aspects = new [] {
            new Aspect(37, 18, 1.0f),
            new Aspect(18,  9, 1.0f),
            new Aspect(16,  9, 0.0f),
            new Aspect(17, 10, 2.0f),
            new Aspect(16, 10, 2.0f),
            new Aspect( 3,  2, 1.0f),
            new Aspect( 4,  3, 1.0f)
        };

        // Use this for initialization
        protected void Awake()
        {
            float scr_h = Screen.height;
            float scr_w = Screen.width;
            float x, y;
            if (scr_h < scr_w)
            {
                y = (float)defaultAspectX / (float)defaultAspectY;
                x = scr_w / scr_h;
            }
            else
            {
                y = (float)defaultAspectY / (float)defaultAspectX;
                x = scr_h / scr_w;
            }
            if (Mathf.Approximately(x, y))
            {
                return;
            }
            // Rounded to two decimals: 2400x1080 gives 2.222, stored as 2.22.
            x = Mathf.Round(x * 100) / 100;

            float asp_type = 0;
            for (int i = 0; i < aspects.Length; i++)
            {
                // The table ratio is truncated to two decimals, so 37:18 (2.0555) becomes 2.05 and
                // 2.22 picks that entry with type 1.
                float k = (int)((float)aspects[i].x / (float)aspects[i].y * 100) / 100f;
                if (x > k || Mathf.Approximately(x, k))
                {
                    asp_type = aspects[i].type;
                    break;
                }
            }

            // Screens narrower than 4:3 match nothing and keep type 0, as does a 16:9 match, so
            // the camera is left alone.
            if (asp_type != 0)
            {
                Camera cam = GetComponent<Camera>();
                cam.orthographicSize = SizeForAspect(cam.orthographicSize, cam.aspect,
                    asp_type, y);
            }

            // Now, we are done.
            // Self-destruct.
            Destroy(this);
        }

        /// <summary>
        /// Blends the camera's real aspect toward the default and scales the size by default over
        /// that blend; at 4:3 with size 5 and fraction 1, perceived is 1.333 + 0.444 * 0.5 = 1.556,
        /// giving 5 * 1.778 / 1.556 ≈ 5.71.
        /// </summary>
        public static float SizeForAspect(float size, float aspect,
            float fraction, float defaultAspect)
        {
            // calculate perceived aspect.
            float perceived_aspect = aspect + (defaultAspect - aspect) * (1.0f - fraction * 0.5f);
            return size * defaultAspect / perceived_aspect;
        }
    }
}
