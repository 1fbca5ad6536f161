/*
 * Searches the WPF visual tree below an element for descendants of a given Visual type by walking
 * VisualTreeHelper children recursively. GetVisualChild stops at the first match, and
 * GetVisualChilds gathers every match it reaches.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.Vrp.Base
{
    internal static class Extensions
    {
        public static T GetVisualChild<T>(this DependencyObject parent) where T : Visual
        {
            T childItem = null;
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                // Each child is checked before its own subtree, and the subtree is searched before
                // the next sibling, so the first match in tree order is returned; null comes back
                // when nothing matches.
                childItem = (v as T) ?? GetVisualChild<T>(v);
                if (childItem != null)
                {
                    break;
                }
            }

            return childItem;
        }

        public static IList<T> GetVisualChilds<T>(this DependencyObject parent) where T : Visual
        {
            var list = new List<T>();
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                T childItem = v as T;
                // The method only descends into children that are not T, so a T nested inside
                // another T is never collected.
                if (childItem == null)
                {
                    list.AddRange(GetVisualChilds<T>(v));
                }

                if (childItem != null)
                {
                    list.Add(childItem);
                }
            }

            return list;
        }
    }
}
