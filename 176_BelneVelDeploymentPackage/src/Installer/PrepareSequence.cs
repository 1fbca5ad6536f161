namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Defines a sequence for granular sorting
    /// install actions in the order of execution.
    /// </summary>
    public enum PrepareSequence
    {

        /// <summary>
        /// Nothing todo.
        /// </summary>
        None = 0,

        /// <summary>
        /// The user's permission is requested before the program is stopped.
        /// </summary>
        UserPermission = 1000,

        StopProgram = 2000,

        /// <summary>
        /// Default sequence value for last file actions.
        /// </summary>
        Last = 99999,

    }
}
