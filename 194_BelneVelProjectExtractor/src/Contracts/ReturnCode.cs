/*
 * Lists the exit results of the extractor; each member carries a readable message in its
 * Description attribute. Success is fixed at 0 and the rest follow in declaration order, so
 * reordering members changes their numbers.
 */
using System.ComponentModel;

namespace BelneVel.ProjectExtractor.Contracts
{
    public enum ReturnCode
    {
        [Description("Execution was successful")] Success = 0,
        /// <summary>
        /// PrerequisitesHandler treats this value from the installer as a request to restart later,
        /// not as a failure.
        /// </summary>
        [Description("Application will be restarted")] RestartApplication,
        [Description("Unknown error")] UnknownError,
        [Description("User canceled installation of SQL CE")] UserCanceledInstallationOfSqlCe,
        [Description("User canceled execution with administrator rights")] UserCanceledExecutionWithAdministratorRights,
        [Description("The required argument 'sourceProject=<path>' is missing")] MissingSourceProjectArgument,
        [Description("The source project path is a directory. You have to enter a valid path to a project")] SourceProjectPathIsADirectory,
        [Description("The SQL CE setup is missing in the executable directory")] SqlCeSetupMissing,
        [Description("The command line arguments are invalid.")] InvalidCommandLineArguments
    }
}
