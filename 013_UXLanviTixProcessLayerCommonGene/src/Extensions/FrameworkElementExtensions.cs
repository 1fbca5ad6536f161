using System;
using System.Windows;

namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    /// <summary>
    ///     This extensions class contains extensions methods for
    ///     <see cref="FrameworkElement" /> objects and related objects.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        #region FindParentWindow

        /// <summary>
        ///     Finds the parent window.
        /// </summary>
        /// <param name="frameworkElement">The framework element.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">frameworkElement</exception>
        public static Window FindParentWindow(this FrameworkElement frameworkElement)
        {
            // This also fires when the walk up the tree reaches an element with no
            // FrameworkElement parent, so an element outside any Window ends in
            // ArgumentNullException instead of returning null.
            if (frameworkElement == null)
                throw new ArgumentNullException(nameof(frameworkElement));

            if (frameworkElement is Window window)
                return window;

            // Only the logical Parent is followed. An element whose parent is not a
            // FrameworkElement ends the walk in the null check above.
            return FindParentWindow(frameworkElement.Parent as FrameworkElement);
        }

        #endregion
    }
}
