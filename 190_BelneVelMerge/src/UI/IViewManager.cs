using System;
using System.Windows;

namespace BelneVel.Merge.UI
{
    /// <summary>
    /// Maps a view model to its view. Disposing the manager ends the lifetime of the views it
    /// produced.
    /// </summary>
    public interface IViewManager : IDisposable
    {
        /// <summary>
        /// Returns view for <paramref name="viewModel"/>.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <returns>View.</returns>
        FrameworkElement GetView(object viewModel);
    }
}
