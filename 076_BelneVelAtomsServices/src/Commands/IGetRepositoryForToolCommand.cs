using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for getting FolderList for Tool from Device controller
    /// </summary>
    public interface IGetRepositoryForToolCommand:ICommand
    {
        /// <summary>
        /// Gets the repository.
        /// </summary>
        /// <value>
        /// The repository.
        /// </value>
        IArchiveFolder Repository { get; }
        /// <summary>
        /// Gets the archive folder.
        /// </summary>
        /// <value>
        /// The archive folder.
        /// </value>
        IArchiveFolder ArchiveFolder { get; }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="toolName">Name of the tool.</param>
        void Execute(IDeviceController deviceController, string toolName);
    }
}
