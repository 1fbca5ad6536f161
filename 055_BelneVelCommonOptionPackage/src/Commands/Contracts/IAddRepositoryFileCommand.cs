/*
 * Declares a command taking an option description, a file name and file content.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddRepositoryFileCommand
    {
        void Execute(IOptionDescription optionDescription, string fileName, string fileContent);
    }
}
