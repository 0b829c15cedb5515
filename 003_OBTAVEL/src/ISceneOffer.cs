using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Something shown between two scenes (an ad, a scene of its own), asked on each scene switch
    /// by SceneLoaderBase in priority order, lowest first.
    /// </summary>
    public interface ISceneOffer
    {
        int priority { get; }

        OfferReply TryShow(string current_scene, string target_scene);

        /// <summary>
        /// The scene loaded instead of the target when the offer takes the switch; null for none.
        /// </summary>
        string OfferScene();

        bool IsEmpty();

        bool IsValid();

        ICollection<string> ScenesList();
    }
}
