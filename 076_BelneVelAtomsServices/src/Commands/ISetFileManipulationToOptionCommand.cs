using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to save file manipulations to an option
    /// </summary>
    public interface ISetFileManipulationToOptionCommand
    {
        /// <summary>
        /// List of file manipulations to set to the option
        /// </summary>
        IList<DependencyFileInfoContainer<FileManipulation>> FileManipulationContainers { get; set; }
        
        /// <summary>
        /// Option description the file manipulations should be set to
        /// </summary>
        IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="fileManipulationContainers">
        /// The file manipulation containers.
        /// </param>
        /// <param name="optionDescription">
        /// The option description.
        /// </param>
        void Execute(IList<DependencyFileInfoContainer<FileManipulation>> fileManipulationContainers, IOptionDescription optionDescription);
    }
}
