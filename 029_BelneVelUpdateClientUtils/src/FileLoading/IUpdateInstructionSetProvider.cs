/*
 * Loads an instruction set from a file path; the out overload also hands back the provider that
 * resolves the set's package download URLs.
 */
using BelneVel.Update.ClientUtils.FileLoading.Packages;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public interface IUpdateInstructionSetProvider
    {
        IUpdateInstructionSet LoadInstructionSet(string filePath, out IPackageFileProvider packageFileProvider);

        IUpdateInstructionSet LoadInstructionSet(string filePath);
    }
}
