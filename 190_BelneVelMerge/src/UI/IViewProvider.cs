using System.Windows;

namespace BelneVel.Merge.UI
{
    /// <summary>
    /// Supplies a ready-made view.
    /// </summary>
    public interface IViewProvider
    {
        /// <summary>
        /// Returns the view.
        /// </summary>
        /// <returns>The view.</returns>
        FrameworkElement GetView();
    }
}
