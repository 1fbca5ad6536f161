/*
 * Declares a command that returns a FileManipulation wrapped in a DependencyFileInfoContainer. It
 * can start from just a store, from dependency node data or from dependency file info.
 */
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddFileManipulationCommand
    {
        DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore);

        DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, DependencyNodeData dependencyNodeData);

        DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, DependencyFileInfo dependencyFileInfo);

        /// <summary>
        /// Only overload that takes a target file path; name is optional and defaults to null.
        /// </summary>
        DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, string targetFile, DependencyFileInfo dependencyFileInfo, string name = null);
    }
}
