/*
 * Declares a command producing FileUpdateAction values. Four overloads return one wrapped in a
 * DependencyFileInfoContainer, and they differ in which of dependency file info, node data, name
 * and content are given.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddFileUpdateActionCommand
    {
        DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore, DependencyFileInfo dependencyFileInfo, string name, string content);

        /// <summary>
        /// Name and content are optional here and default to null.
        /// </summary>
        DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore,
                        DependencyNodeData dependencyNodeData, string name = null, string content = null);

        DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore, string name, string content);

        DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore);

        /// <summary>
        /// Only overload that takes a target file and a list of source files, and the only one
        /// returning the bare action.
        /// </summary>
        FileUpdateAction Execute(IOptionPackageStore optionPackageStore, string name, string content, string targetFile, List<string> sourceFiles);
    }
}
