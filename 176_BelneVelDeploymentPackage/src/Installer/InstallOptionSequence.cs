namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Defines a sequence for granular sorting install actions in the order of execution.
    /// </summary>
    public enum InstallOptionSequence
    {

        /// <summary>
        /// Nothing todo.
        /// </summary>
        None = 0,

        /// <summary>
        /// Log anything what needs to be printed.
        /// </summary>
        FailedLogging = 1,

        /// <summary>
        /// A logging option manual setup info action.
        /// </summary>
        GeneralManualSetupInfoLogging = 10,

        /// <summary>
        /// Option actions run in ascending value order. The gaps leave room for new steps;
        /// unregistering runs before registering.
        /// </summary>
        UnregisterUninstallPrepared = 50,

        RegisterComFile = 7750,

        AppendKrcInfo = 10000,

        UnregisterOption = 20000,

        CreateKrcTechIniFile = 23000,

        RegisterOption = 30000,

        /// <summary>
        /// A logging option was successfully installed action
        /// </summary>
        SuccessLogging = 99999
    }
}
