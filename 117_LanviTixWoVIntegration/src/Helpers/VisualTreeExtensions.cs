namespace LanviTix.WoVIntegration.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Searches of the WPF visual tree of the host's setting views.
    /// </summary>
    internal static class VisualTreeExtensions
    {
        /// <summary>
        /// The first descendant (depth first) of type <typeparamref name="T"/> that matches
        /// <paramref name="predicate"/> (any, when no predicate is given), or null.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, Func<T, bool> predicate = null) where T : DependencyObject
        {
            foreach (T child in parent.FindChildren(predicate ?? (c => true)))
            {
                return child;
            }

            return null;
        }

        /// <summary>
        /// All descendants (depth first) of type <typeparamref name="T"/> that match <paramref name="predicate"/>.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typedChild && predicate(typedChild))
                {
                    yield return typedChild;
                }

                foreach (T descendant in child.FindChildren(predicate))
                {
                    yield return descendant;
                }
            }
        }
    }
}
