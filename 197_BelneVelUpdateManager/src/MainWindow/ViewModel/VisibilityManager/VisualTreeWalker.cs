/*
 * Searches the visual tree below a given object depth-first and lazily. FindControl stops at the
 * first element of the requested type and returns null when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.MainWindow.ViewModel.VisibilityManager
{
    /// <summary>
    ///     The visual tree walker finds recursively the first child control of the requested type.
    /// </summary>
    public static class VisualTreeWalker
    {
        [CanBeNull]
        public static T FindControl<T>(this DependencyObject dependencyObject) where T : FrameworkElement
        {
            return dependencyObject.FindChildrenByRecursion<T>().FirstOrDefault();
        }

        private static IEnumerable<T> FindChildrenByRecursion<T>(this DependencyObject view) where T : FrameworkElement
        {
            foreach (var child in view.GetChildren())
            {
                // A matching element is returned without searching its own children, so a match
                // nested inside another match is never reached.
                if (child is T t)
                {
                    yield return t;
                }
                else
                {
                    foreach (var nestedC in child.FindChildrenByRecursion<T>())
                    {
                        yield return nestedC;
                    }
                }
            }
        }

        private static IEnumerable<DependencyObject> GetChildren(this DependencyObject obj)
        {
            var childCount = 0;
            // Only Visual and Visual3D nodes are asked for their children, because
            // VisualTreeHelper accepts only those two kinds. Any other DependencyObject counts as
            // a leaf.
            if (obj is System.Windows.Media.Visual)
            {
                childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
            }
            else if (obj is System.Windows.Media.Media3D.Visual3D)
            {
                childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
            }

            for (var i = 0; i < childCount; i++)
            {
                yield return System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
            }
        }
    }
}
