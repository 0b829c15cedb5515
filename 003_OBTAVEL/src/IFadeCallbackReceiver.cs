namespace OBTAVEL
{
    /// <summary>
    /// Told by ServiceFade when the screen begins to darken and when it is fully visible again.
    /// </summary>
    public interface IFadeCallbackReceiver
    {
        void OnScreenBecameFullyVisible();

        void OnScreenBeganToGetDark();
    }
}
