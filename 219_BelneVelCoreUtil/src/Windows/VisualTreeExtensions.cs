namespace BelneVel.CoreUtil.Windows
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Finds controls below an element in the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// All visual descendants of the given type, depth first, the element itself not counted.
        /// </summary>
        public static IEnumerable<T> GetDescendantControls<T>(this DependencyObject element) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T typed)
                {
                    yield return typed;
                }

                foreach (var descendant in child.GetDescendantControls<T>())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The first visual descendant of the given type, or null.
        /// </summary>
        public static T GetFirstDescendantControl<T>(this DependencyObject element) where T : DependencyObject
        {
            return element.GetDescendantControls<T>().FirstOrDefault();
        }
    }
}
