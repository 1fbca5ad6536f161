/*
 * Declares a command returning an option package directory from a store and a directory name; one
 * overload also takes subdirectory names.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddNewVersionFolderNodeCommand
    {
        IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore, string directoryName);

        IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore, string directoryName, IEnumerable<string> subDirectories);

        bool CanExecute();
    }
}
