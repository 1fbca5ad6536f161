namespace BelneVel.DeploymentPackage.Installer
{

    /// <summary>
    /// Defines a sequence for granular sorting post install
    /// actions in the order of execution.
    /// </summary>
    public enum PostSequence
    {

        /// <summary>
        /// Nothing todo.
        /// </summary>
        None = 0,

        /// <summary>
        /// Post actions run in ascending value order. Reboot and Last both equal 99999, so a reboot
        /// is the final step.
        /// </summary>
        ForceMergeConfigFiles = 10,

        DeleteBatchFile = 400,

        AppendActionBatchFile = 450,

        RegisterRunOnce = 500,

        RestoreProject = 600,

        AnalyseAll = 1000,

        Reinit = 1500,

        StartProgram = 2000,

        /// <summary>
        /// Reconfiguration runs just before the reboot.
        /// </summary>
        Reconfiguration = 99900,

        Reboot = 99999,

        /// <summary>
        /// Default sequence value for last file actions.
        /// </summary>
        Last = 99999

    }
}
