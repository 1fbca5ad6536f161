using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove an external file from an external file aware instance.
    /// </summary>
    public interface IRemoveExternalFileCommand : ICommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileToDelete">The file to delete.</param>
        void Execute(IExternalFile fileToDelete);
    }
}
