namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor
{
    /// <summary>
    /// Whether robot info sheets are written during a batch run.
    /// </summary>
    public enum CreateRobotInfoSheet
    {
        /// <summary>
        /// The robot info sheet will not be created.
        /// </summary>
        DontCreate,

        /// <summary>
        /// The robot info sheet will be created.
        /// </summary>
        Create,

        /// <summary>
        /// Inspection plans to be run are ignored.
        /// </summary>
        CreateOnlyRobotInfoSheet,

        /// <summary>
        /// The name the project executor gives <see cref="DontCreate"/>.
        /// </summary>
        DoNotCreateRobotInfoSheet = DontCreate,
    }
}
