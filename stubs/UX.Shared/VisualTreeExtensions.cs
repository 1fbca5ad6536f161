// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace TelveVo.UX
{
    public static class VisualTreeExtensions
    {
        /// <summary>The nearest ancestor of type T in the visual tree, or null.</summary>
        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>All descendants of type T that match the predicate, in depth-first order.</summary>
        public static IEnumerable<T> FindChildrenFast<T>(this DependencyObject element, Func<T, bool> predicate) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match && predicate(match))
                {
                    yield return match;
                }

                foreach (var descendant in child.FindChildrenFast(predicate))
                {
                    yield return descendant;
                }
            }
        }
    }
}
