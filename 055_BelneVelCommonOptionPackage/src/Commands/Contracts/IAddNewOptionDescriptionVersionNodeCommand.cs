/*
 * Declares a command returning an archive folder from an object store, a directory name and a
 * store, plus CanExecute.
 */
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddNewOptionDescriptionVersionNodeCommand
    {
        bool CanExecute();

        IArchiveFolder Execute(IObjectStore objectStore, string directoryName, IOptionPackageStore optionPackageStore);
    }
}
