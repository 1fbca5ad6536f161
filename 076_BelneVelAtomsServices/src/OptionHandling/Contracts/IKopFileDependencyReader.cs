/*
 * Reads the KRC dependency of a named option from its option package file.
 */
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface IKopFileDependencyReader
    {
        Dependency GetKrcDependencyFromOptionPackageFile(string optionName);
    }
}
