using System.Windows;
using System.Windows.Media;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.View.Helpers
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Depth-first search of the visual children for the first element of type T; null if none.
        /// </summary>
        public static T GetFirstVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T ?? child.GetFirstVisualChild<T>();
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
