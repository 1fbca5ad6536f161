namespace BelneVel.Controls.Helpers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Walks the visual tree.
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// The nearest visual ancestor of the given type, the element itself not counted; null if
        /// there is none.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            var current = element == null ? null : VisualTreeHelper.GetParent(element);
            while (current != null && !(current is T))
            {
                current = VisualTreeHelper.GetParent(current);
            }

            return (T)current;
        }

        /// <summary>
        /// All visual descendants of the given type, depth first.
        /// </summary>
        public static List<T> GetVisualChildCollection<T>(DependencyObject parent) where T : Visual
        {
            var result = new List<T>();
            CollectVisualChildren(parent, result);
            return result;
        }

        private static void CollectVisualChildren<T>(DependencyObject parent, List<T> result) where T : Visual
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed)
                {
                    result.Add(typed);
                }

                CollectVisualChildren(child, result);
            }
        }
    }
}
