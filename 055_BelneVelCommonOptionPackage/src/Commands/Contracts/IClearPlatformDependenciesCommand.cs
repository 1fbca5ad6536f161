/*
 * Same shape as the all-dependencies command: a settable store property plus an Execute taking a
 * store.
 */
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IClearPlatformDependenciesCommand
    {
        IOptionPackageStore OptionPackageStore { get; set; }

        void Execute(IOptionPackageStore optionPackageStore);
    }
}
