/*
 * Declares a command whose three Execute overloads each return a FileManipulationAction for a
 * FileManipulation in the store. The overloads differ in how much of the action the caller
 * supplies.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddFileManipulationActionCommand
    {
        FileManipulationAction Execute(IOptionPackageStore optionPackageStore, FileManipulation fileManipulation, string name,
            FileManipulationTool fileManipulationTool, FileManipulationActionType actionType, string content, string condition, bool isRecursiveSearch, string oldFile);

        /// <summary>
        /// Drops the condition, recursive-search flag and old file of the fullest overload.
        /// </summary>
        FileManipulationAction Execute(IOptionPackageStore optionPackageStore, FileManipulation fileManipulation, string name, FileManipulationTool fileManipulationTool,
                                       FileManipulationActionType actionType, string content);

        /// <summary>
        /// Only overload without a name argument.
        /// </summary>
        FileManipulationAction Execute(IOptionPackageStore optionPackageStore, FileManipulation fileManipulation, FileManipulationTool fileManipulationTool, FileManipulationActionType actionType, string content);
    }
}
