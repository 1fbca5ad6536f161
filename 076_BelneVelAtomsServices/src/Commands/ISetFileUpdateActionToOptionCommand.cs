using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to save file manipulation dependencies to an option
    /// </summary>
    public interface ISetFileUpdateActionToOptionCommand
    {
        /// <summary>
        /// List of file manipulations to set to the option
        /// </summary>
        IList<DependencyFileInfoContainer<FileUpdateAction>> FileUpdateActionContainers { get; set; }

        /// <summary>
        /// Option description the file manipulations should be set to
        /// </summary>
        IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="fileUpdateActionContainers">
        /// The file updateActions.
        /// </param>
        /// <param name="optionDescription">
        /// The option description.
        /// </param>
        void Execute(IList<DependencyFileInfoContainer<FileUpdateAction>> fileUpdateActionContainers, IOptionDescription optionDescription);
    }
}
