namespace OBTAVEL
{
    /// <summary>
    /// A view that OrderedViewsManager allows or forbids to show.
    /// </summary>
    public interface IOrderedView
    {
        void OnVisibilityChanged(bool visible);
    }
}
