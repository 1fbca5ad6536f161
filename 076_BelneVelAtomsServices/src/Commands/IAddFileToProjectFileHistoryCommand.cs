using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// SCommand to add a file into the project file history
    /// </summary>
    public interface IAddFileToProjectFileHistoryCommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="absoluteFilePath">The absolute file path</param>
        /// <param name="optionDescription">Option description of the file</param>
        /// <param name="deviceController">Device controller to which the file belongs</param>
        /// <returns>The created file history</returns>
        FileHistory Execute(string absoluteFilePath, IOptionDescription optionDescription, IDeviceController deviceController);
    }
}
