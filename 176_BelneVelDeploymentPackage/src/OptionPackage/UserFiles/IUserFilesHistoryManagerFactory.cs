/*
 * Creates a history manager bound to one option description and installation action.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public interface IUserFilesHistoryManagerFactory
    {
        IUserFilesHistoryManager CreateInstance(IOptionDescription optionDescription, InstallationAction installationAction);
    }
}
