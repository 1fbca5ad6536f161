/*
 * Declares a command returning an archive folder for a store, optionally with a directory name,
 * plus CanExecute.
 */
using Syritia.Archive;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface INewArchiveFolderCommand
    {
        bool CanExecute();

        IArchiveFolder Execute(IOptionPackageStore optionPackageStore);

        IArchiveFolder Execute(IOptionPackageStore optionPackageStore, string directoryName);
    }
}
