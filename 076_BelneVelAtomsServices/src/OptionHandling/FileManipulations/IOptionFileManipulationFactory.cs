using Syritia.ObjectStore;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Interface for file manipulation services factory.
    /// </summary>
    public interface IOptionFileManipulationFactory
    {
        /// <summary>
        /// Create a command for setting file manipulation executions to the device controller.
        /// </summary>
        /// <param name="objectStore">The object store to use.</param>
        /// <returns><see cref="ISetFileManipulationExecutionsToDeviceControllerCommand"/> type of <see cref="IOptionCommand"/> instance</returns>
        ISetFileManipulationExecutionsToDeviceControllerCommand CreateSetFileManipulationExecutionsToDeviceControllerCommand(IObjectStore objectStore);

        /// <summary>
        /// Create a command for saving file manipulation history.
        /// </summary>
        /// <param name="objectStore">The project's object store.</param>
        /// <returns>Instance of type <see cref="SaveFileManipulationHistoryCommand"/>.</returns>
        ISaveFileManipulationHistoryCommand CreateSaveFileManipulationHistoryCommand(IObjectStore objectStore);
    }
}
