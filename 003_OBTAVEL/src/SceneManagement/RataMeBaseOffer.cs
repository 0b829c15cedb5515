using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Scene offer that shows the rate-me scene after a listed scene, at most once per Interval.
    /// </summary>
    public abstract class RataMeBaseOffer : ISceneOffer
    {
        float last_shown = float.NegativeInfinity;

        public int priority
        {
            get { return 100; }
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

        public virtual bool CanBeShown(string current_scene)
        {
            return ScenesList().Contains(current_scene) && Time.realtimeSinceStartup - last_shown >= Interval(current_scene);
        }

        public virtual OfferReply OnShow(string current_scene)
        {
            last_shown = Time.realtimeSinceStartup;
            return OfferReply.Break;
        }

        public virtual OfferReply OnClose()
        {
            return OfferReply.Continue;
        }

        public OfferReply TryShow(string current_scene, string target_scene)
        {
            return CanBeShown(current_scene) ? OnShow(current_scene) : OfferReply.Continue;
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
