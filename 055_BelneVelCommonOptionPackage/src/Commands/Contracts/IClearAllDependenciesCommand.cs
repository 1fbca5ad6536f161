/*
 * Declares a command with a settable store property and an Execute that also takes a store.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IClearAllDependenciesCommand
    {
        IOptionPackageStore OptionPackageStore { get; set; }

        void Execute(IOptionPackageStore optionPackageStore);
    }
}
