using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// A Command for adding an additional file to a file manipulation action.
    /// </summary>
    public interface IAddAdditionalFileToFileManipulationActionCommand
    {
        /// <summary>
        /// Execute method.
        /// </summary>
        /// <param name="optionPackageStore">Option package store.</param>
        /// <param name="fileManipulationAction">File manipulation action to which the additional file shall be added.</param>
        /// <param name="fileName">Name of the additional file.</param>
        /// <param name="fileContent">File content.</param>
        /// <returns>The added additional file.</returns>
        AdditionalFile Execute(IOptionPackageStore optionPackageStore, FileManipulationAction fileManipulationAction, string fileName, string fileContent);
    }
}
