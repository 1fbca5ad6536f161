/*
 * Checks and sets up the two prerequisites the extractor needs: the runtime checked by
 * ISqlCeSetupManager and the strong-name validation registry keys. When either one changes, the
 * application is restarted. ArePrerequisitesFulfilled is a read-only check, while
 * HandlePrerequisites installs, writes keys and decides how to restart.
 */
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Interfaces;
using BelneVel.ProjectExtractor.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectExtractor.Implementation
{
    public class PrerequisitesHandler
    {
        private readonly IApplicationManager applicationManager;
        private readonly ILogger logger;
        private readonly ISqlCeSetupManager sqlCeSetupManager;
        private readonly IStrongNameValidationManager strongNameValidationManager;

        public PrerequisitesHandler(ILogger logger, IStrongNameValidationManager strongNameValidationManager,
            ISqlCeSetupManager sqlCeSetupManager, IApplicationManager applicationManager)
        {
            this.logger = logger;
            this.strongNameValidationManager = strongNameValidationManager;
            this.sqlCeSetupManager = sqlCeSetupManager;
            this.applicationManager = applicationManager;
        }

        public bool ArePrerequisitesFulfilled()
        {
            return sqlCeSetupManager.IsSqlCe35Installed() && strongNameValidationManager.IsStrongNameValidationSet();
        }

        public ReturnCode HandlePrerequisites(string[] args)
        {
            bool restartApplication = false;

            // A successful install that still needs a restart is only remembered, so the
            // strong-name step below runs first; a cancellation or any other code ends the
            // handling at once.
            if (!sqlCeSetupManager.IsSqlCe35Installed())
            {
                ReturnCode sqlCeInstallationResult = sqlCeSetupManager.InstallSqlCe35();
                switch (sqlCeInstallationResult)
                {
                    case ReturnCode.RestartApplication:
                        restartApplication = true;
                        break;
                    case ReturnCode.UserCanceledInstallationOfSqlCe:
                        return ReturnCode.UserCanceledInstallationOfSqlCe;
                    case ReturnCode.Success:
                        break;
                    default:
                        return sqlCeInstallationResult;
                }
            }

            if (!strongNameValidationManager.IsStrongNameValidationSet())
            {
                logger.WriteInfo(Resources.StrongNameValidationKeysAreMissing);

                // Writing the registry keys needs elevation, so a non-elevated process asks for a
                // restart with admin rights and returns that result without touching the keys.
                if (!applicationManager.IsElevated())
                {
                    return applicationManager.Restart(args, true);
                }

                strongNameValidationManager.SetStrongNameRegistryKeys();
                logger.WriteInfo(Resources.StrongNameValidationKeysAppliedSuccessfully);
                restartApplication = true;
            }

            // Example: the install returned RestartApplication and the keys were already set, so
            // Restart(args, false) is returned; when nothing changed, the result is Success.
            return restartApplication ? applicationManager.Restart(args, false) : ReturnCode.Success;
        }
    }
}
