/*
 * Declares a command returning an option package directory for a store, plus CanExecute.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface INewOptionPackageDirectoryCommand
    {
        IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore);

        bool CanExecute();
    }
}
