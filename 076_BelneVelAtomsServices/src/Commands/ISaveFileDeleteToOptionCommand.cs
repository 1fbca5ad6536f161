using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.FileDelete;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to set <see cref="IFileDelete"/> to an <see cref="IOptionDescription"/>
    /// </summary>
    public interface ISaveFileDeleteToOptionCommand
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="optionDescription">The option which the <paramref name="filePathDeletes"/> will be assig into</param>
        /// <param name="filePathDeletes">The list of file to be deleted after option installation</param>
        void Execute(IOptionDescription optionDescription, IList<DependencyFileInfoContainer<string>> filePathDeletes);
    }
}
