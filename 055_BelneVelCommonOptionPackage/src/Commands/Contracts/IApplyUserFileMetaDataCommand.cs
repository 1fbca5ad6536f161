/*
 * Declares a command taking a package file, annotated NotNull, and flags for ignoring history on
 * reinstall and on update.
 */
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IApplyUserFileMetaDataCommand
    {
        void Execute([NotNull] IOptionPackageFile optionPackageFile, bool ignoreHistoryOnReinstall, bool ignoreHistoryOnUpdate);
    }
}
