using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to set <see cref="FileManipulationExecution"/>s to an <see cref="IDeviceController"/>
    /// </summary>
    public interface ISetFileManipulationExecutionsToDeviceControllerCommand
    {
        /// <summary>
        /// List of file manipulation executions to set
        /// </summary>
        IEnumerable<FileManipulationExecution> FileManipulationExecutions { get; set; }
       
        /// <summary>
        /// OptionDescription containing the file manipulations which have been executed
        /// </summary>
        IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// DeviceController the file manipulations have been executed for
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="fileManipulationExecutions">
        /// The file manipulation executions.
        /// </param>
        /// <param name="optionDescription">
        /// The option description.
        /// </param>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        void Execute(IEnumerable<FileManipulationExecution> fileManipulationExecutions, IOptionDescription optionDescription, IDeviceController deviceController);
    }
}
