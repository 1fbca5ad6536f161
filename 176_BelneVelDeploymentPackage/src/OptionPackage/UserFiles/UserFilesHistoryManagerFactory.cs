/*
 * Builds a fresh UserFilesHistoryManager on every call. Each one sits on its own
 * UserFilesHistoryDataAccess, whose logger is fetched for the given option and installation
 * action. No state is shared between the managers, so each keeps its own record of random
 * extensions already used.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage.OptionPackage.UserFiles
{
    public class UserFilesHistoryManagerFactory : IUserFilesHistoryManagerFactory
    {
        private readonly IOptionInstallationLoggerFactory optionInstallationLoggerFactory;

        public UserFilesHistoryManagerFactory(IOptionInstallationLoggerFactory optionInstallationLoggerFactory)
        {
            this.optionInstallationLoggerFactory = optionInstallationLoggerFactory;
        }

        public IUserFilesHistoryManager CreateInstance(IOptionDescription optionDescription, InstallationAction installationAction)
        {
            return new UserFilesHistoryManager(new UserFilesHistoryDataAccess(optionInstallationLoggerFactory.GetLoggerInstance(optionDescription, installationAction)));
        }
    }
}
