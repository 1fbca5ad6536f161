/*
 * Declares a command that returns an option package directory for the given store.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddExternalToolCommand
    {
        IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore);
    }
}
