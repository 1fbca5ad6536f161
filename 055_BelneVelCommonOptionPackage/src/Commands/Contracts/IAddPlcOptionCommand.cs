/*
 * Declares a command taking a source and a destination option description.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddPlcOptionCommand
    {
        void Execute(IOptionDescription source, IOptionDescription destination);
    }
}
