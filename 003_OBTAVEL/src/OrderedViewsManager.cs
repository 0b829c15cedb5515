using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Grants visibility to the views that want to show: those of the highest order present may
    /// show, the others may not.
    /// </summary>
    public static class OrderedViewsManager
    {
        static readonly Dictionary<IOrderedView, int> views = new Dictionary<IOrderedView, int>();

        public static void AddView(IOrderedView view, int order)
        {
            // Removed first, so an equal view put in again is held as the new instance.
            views.Remove(view);
            views.Add(view, order);
            Grant();
        }

        public static void RemoveView(IOrderedView view)
        {
            if (views.Remove(view))
                Grant();
        }

        static void Grant()
        {
            int top = int.MinValue;
            foreach (int order in views.Values)
                top = System.Math.Max(top, order);
            foreach (var view in new List<KeyValuePair<IOrderedView, int>>(views))
                view.Key.OnVisibilityChanged(view.Value == top);
        }
    }
}
