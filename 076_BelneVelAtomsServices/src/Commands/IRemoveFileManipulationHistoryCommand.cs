using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// An Interface for the remove file manipulation history command
    /// </summary>
    public interface IRemoveFileManipulationHistoryCommand
    {
        /// <summary>
        /// Gets or sets the file manipulation history manager.
        /// </summary>
        IFileManipulationHistoryManager FileManipulationHistoryManager { get; set; }

        /// <summary>
        /// Gets or sets the file manipulation history.
        /// </summary>
        FileManipulationHistory History { get; set; }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="history">
        /// History.
        /// </param>
        /// <param name="deviceController">
        /// Device controller.
        /// </param>
        void Execute([NotNull] FileManipulationHistory history, [NotNull] IDeviceController deviceController);
    }
}
