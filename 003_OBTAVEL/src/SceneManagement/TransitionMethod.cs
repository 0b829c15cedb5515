namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// How a scene switch looks: Simple fades out and in, NONE loads at once, Scene also shows the
    /// loading UI while the scene loads.
    /// </summary>
    public enum TransitionMethod
    {
        Simple,
        NONE,
        Scene,
    }
}
