namespace BelneVel.DeploymentPackage.Installer
{

    /// <summary>
    /// Defines a sequence for granular sorting
    /// install actions in the order of execution.
    /// </summary>
    public enum InstallSequence
    {

        /// <summary>
        /// Nothing todo.
        /// </summary>
        None = 0,

        /// <summary>
        /// Default sequence value for prepare reconfiguration.
        /// </summary>
        PrepareReconfiguration = 0,

        /// <summary>
        /// Default sequence value for prepare system reboot.
        /// </summary>
        PrepareReboot = 10,

        /// <summary>
        /// Unregisters the com file.
        /// </summary>
        UnregisterComFile = 900,

        /// <summary>
        /// Default sequence value for single file delete actions.
        /// </summary>
        FileDelete = 1000,

        /// <summary>
        /// Default sequence value for single file actions.
        /// </summary>
        File = 1500,

        /// <summary>
        /// Values are ascending execution order. Config and IOConfig share 2000, and so do None and
        /// PrepareReconfiguration at 0, so their relative order is not defined by value.
        /// </summary>
        RegisterCertificates = 1600,

        ExternalToolBeforeOption = 1700,

        /// <summary>
        /// Default sequence value for configuration file actions.
        /// </summary>
        Config = 2000,

        IOConfig = 2000,

        /// <summary>
        /// Default sequence value for single <c>Mada.mada</c> deletion.
        /// </summary>
        MadaDelete = 3000,

        /// <summary>
        /// Default sequence value for single <c>Mada.mada</c> file action.
        /// </summary>
        Mada = 4000,

        /// <summary>
        /// Default sequence value for single file action.
        /// </summary>
        KrlDeleteSrc = 5000,

        /// <summary>
        /// Deleting .dat files runs after deleting .src files and before any new KRL file is
        /// written.
        /// </summary>
        KrlDeleteDat = 5500,

        /// <summary>
        /// Default sequence value for *.dat action.
        /// </summary>
        KrlConfigDat = 6000,

        /// <summary>
        /// Default sequence value for *.dat action.
        /// </summary>
        KrlDat = 6500,

        /// <summary>
        /// Default sequence value for single file action.
        /// </summary>
        KrlSrc = 7000,

        /// <summary>
        /// File manipulations run after KRL sources are placed, so the target files already exist.
        /// </summary>
        ExecuteFileManipulation = 7050,

        UserFilesHandling = 7100,

        UserTechHandling = 7110,

        ProjectFilesToDelete = 7120,

        ExecuteRegistryFile = 7150,

        RegisterTemplate = 7250,

        UnregisterTemplate = 7450,

        EmptyFolderDelete = 7500,

        UserFilesHistoryDelete = 7510,

        /// <summary>
        /// Install action for invoking the uninstaller of the option project.
        /// </summary>
        UninstallOption = 7600,

        /// <summary>
        /// UninstallOption (7600) runs before UpdateOption (7625), which runs before InstallOption
        /// (7650).
        /// </summary>
        UpdateOption = 7625,

        /// <summary>
        /// Default sequence value for option actions.
        /// </summary>
        InstallOption = 7650,

        /// <summary>
        /// External tools run either before options (1700) or after them (8500).
        /// </summary>
        ExternalToolAfterOption = 8500,


        /// <summary>
        /// Default sequence value for setup file actions.
        /// </summary>
        Setup = 9000,

        /// <summary>
        /// Default sequence value for last file actions.
        /// </summary>
        Last = 99999,

    }

}
