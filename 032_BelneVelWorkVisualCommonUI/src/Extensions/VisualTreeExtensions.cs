using System;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.WorkVisualCommonUI.Extensions
{
    /// <summary>
    /// Searches of the WPF visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The first descendant of <paramref name="parent"/> (depth first) of type
        /// <typeparamref name="T"/> that matches <paramref name="predicate"/>, or null.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var typedChild = child as T;
                if (typedChild != null && predicate(typedChild))
                {
                    return typedChild;
                }
                var found = child.FindChild(predicate);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
