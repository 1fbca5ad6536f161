using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove a file history from the project history of a device controller
    /// </summary>
    public interface IRemoveFileFromProjectFileHistoryCommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="fileHistoryToRemove">The history of file which should be removed</param>
        /// <param name="deviceController">The Option device controller</param>
        void Execute(FileHistory fileHistoryToRemove, IDeviceController deviceController);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="fileHistoryToRemove">The history of file which should be removed</param>
        /// <param name="directTarget">Target object the file should be removed from. Currently only working for a software device</param>
        void Execute(FileHistory fileHistoryToRemove, INamedDomainObject directTarget);
    }
}
