/*
 * Declares a command taking one option description, with no return value.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IRemovePlcOptionCommand
    {
        void Execute(IOptionDescription optionDescription);
    }
}
