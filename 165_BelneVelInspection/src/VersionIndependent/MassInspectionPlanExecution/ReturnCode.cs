namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution
{
    /// <summary>
    /// Process exit codes of the batch runner. Zero means success, and the negative values are
    /// grouped by stage, so keep existing values unchanged.
    /// </summary>
    public enum ReturnCode
    {
        UnhandledArgumentException = -23,

        DidNotSetExpertModeError = -22,

        ReportDirectoryAccessError = -21,

        ExecutionCanceled = -20,

        MissingInspectionPlan = -13,

        NoRunnerParametersAvailable = -12,

        RunnerEnvironmentNotSpecified = -11,

        BatchExecuterHandledGeneralException = -10,

        BatchExecuterHandledTaskSpecificException = -9,

        InvalidInspectionParameters = -8,

        UnknownError = -7,

        ComponentFrameworkInitializationError = -6,

        MissingInspectionFunction = -5,

        NoInspectionSteps = -4,

        CouldNotLoadInspectionPlan = -3,

        NoProjectsFound = -2,

        CommandLineError = -1,

        Success = 0,

        /// <summary>
        /// The name the batch runner's callers give <see cref="Success"/>.
        /// </summary>
        Ok = Success,

        /// <summary>
        /// The name the batch run result interpreter gives <see cref="Success"/>.
        /// </summary>
        OK = Success,

        /// <summary>
        /// The runner program's name of <see cref="CommandLineError"/>: its arguments are invalid.
        /// </summary>
        FatalErrorInvalidRunnerArguments = CommandLineError,

        /// <summary>
        /// The runner program's name of <see cref="ComponentFrameworkInitializationError"/>.
        /// </summary>
        FatalErrorInitializationFailed = ComponentFrameworkInitializationError,

        /// <summary>
        /// The runner program's name of <see cref="UnknownError"/>: an unforeseen error ended the run.
        /// </summary>
        FatalError = UnknownError
    }
}
