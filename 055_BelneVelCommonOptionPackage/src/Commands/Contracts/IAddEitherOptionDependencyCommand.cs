/*
 * Declares a command that takes the option package store to act on and returns an
 * EitherOptionDependency.
 */
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddEitherOptionDependencyCommand
    {
        EitherOptionDependency Execute(IOptionPackageStore optionPackageStore);
    }
}
