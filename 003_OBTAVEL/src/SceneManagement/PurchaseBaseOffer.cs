/*
 * Base for an offer that SceneLoaderBase asks on each switch. Its priority of 200 puts it after
 * the rate-me offer (100) and before the home-ads offer (300).
 */
using System.Collections.Generic;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Scene offer that shows the purchase scene after each listed scene.
    /// </summary>
    public abstract class PurchaseBaseOffer : ISceneOffer
    {
        public int priority
        {
            get { return 200; }
        }

        public abstract HashSet<string> ScenesList();

        public abstract string OfferScene();

        public OfferReply TryShow(string current_scene, string target_scene)
        {
            // There is no interval or flag, so every switch away from a listed scene takes it,
            // whatever the target.
            return ScenesList().Contains(current_scene) ? OfferReply.Break : OfferReply.Continue;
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
