using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Scene offer that shows the home-ads scene after a listed scene, at most once per Interval,
    /// or on the next switch whatever the scene while is_force_show is set.
    /// </summary>
    public abstract class HomeAdsBaseOffer : ISceneOffer
    {
        public bool is_force_show;
        float last_shown = float.NegativeInfinity;

        protected HomeAdsBaseOffer(bool is_force_show)
        {
            this.is_force_show = is_force_show;
        }

        public int priority
        {
            get { return 300; }
        }

        public abstract HashSet<string> ScenesList();

        public abstract string OfferScene();

        /// <summary>
        /// Seconds that must pass after a show before the next one.
        /// </summary>
        public virtual float Interval(string current_scene)
        {
            return 0f;
        }

        public OfferReply TryShow(string current_scene, string target_scene)
        {
            if (!is_force_show && (!ScenesList().Contains(current_scene) || Time.realtimeSinceStartup - last_shown < Interval(current_scene)))
                return OfferReply.Continue;
            is_force_show = false;
            last_shown = Time.realtimeSinceStartup;
            return OfferReply.Break;
        }

        public bool IsEmpty()
        {
            return ScenesList().Count == 0;
        }

        public bool IsValid()
        {
            return true;
        }

        ICollection<string> ISceneOffer.ScenesList()
        {
            return ScenesList();
        }
    }
}
