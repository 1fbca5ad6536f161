using System.Windows.Input;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.Commands.BundleManager
{
    /// <summary>
    /// Factory interface for commands to export a bundle.
    /// </summary>
    public interface IExportBundleCommandFactory
    {
        /// <summary>
        /// Creates a command using the specified bundle.
        /// </summary>
        /// <param name="bundleManagerViewModel">The bundle manager view model.</param>
        /// <returns>The created command.</returns>
        ICommand Create(IBundleManagerViewModel bundleManagerViewModel);
    }
}
