using System;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// Marks a scene offer that SceneLoaderBase creates and registers when the player starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeSceneOfferAttribute : Attribute
    {
    }
}
