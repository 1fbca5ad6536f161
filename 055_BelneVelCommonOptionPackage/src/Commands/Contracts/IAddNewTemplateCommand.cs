/*
 * Declares a command returning an option package directory for a store, with a CanExecute check.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddNewTemplateCommand
    {
        IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore);

        bool CanExecute();
    }
}
