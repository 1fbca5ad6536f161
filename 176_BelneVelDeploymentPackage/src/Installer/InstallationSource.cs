namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Defines the possible installation locations.
    /// </summary>
    public enum InstallationSource
    {
        /// <summary>
        /// No source is set. The later members take implicit values 1 to 7, so do not reorder them.
        /// </summary>
        None = 0,

        /// <summary>
        /// The installation process is executed by Installtech.
        /// </summary>
        InstallTech,

        /// <summary>
        /// The installation process is executed by controller updates.
        /// </summary>
        ControllerUpdate,

        /// <summary>
        /// The installation is executed via BackupManager
        /// </summary>
        BackupManager,

        /// <summary>
        /// The installation is executed from system's tasklist.
        /// </summary>
        InitialProjectSetupDirect,

        /// <summary>
        /// The installation is executed by Fluxx (via Tasklist)
        /// </summary>
        InitialProjectSetupFluxx,

        /// <summary>
        /// The installation is executed by batch file
        /// </summary>
        InitialProjectSetupBatchInstall,

        /// <summary>
        /// Implicit value 7.
        /// </summary>
        ProjectManager,

        /// <summary>
        /// The installation is executed over the network by a restore of the backup manager.
        /// </summary>
        NetworkInstallByRestore
    }
}
