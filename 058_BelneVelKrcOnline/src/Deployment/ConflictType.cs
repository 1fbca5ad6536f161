namespace BelneVel.KrcOnline.Deployment
{
    /// <summary>
    /// The kinds of conflicts found when validating deployment targets.
    /// </summary>
    public enum ConflictType
    {
        /// <summary>
        /// Unknown conflict.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The controllers belong to different cells.
        /// </summary>
        ControllersInDifferentCells = 1,

        /// <summary>
        /// The controller versions do not match.
        /// </summary>
        ControllerVersionMismatch = 2,

        /// <summary>
        /// The controllers are of different types.
        /// </summary>
        DifferentKrcTypes = 3,

        /// <summary>
        /// The cell names do not match.
        /// </summary>
        CellNameMismatch = 4,

        /// <summary>
        /// The controller is incomplete.
        /// </summary>
        ControllerInComplete = 5,

        /// <summary>
        /// The controller names do not match.
        /// </summary>
        ControllerNameMismatch = 6,

        /// <summary>
        /// The option versions do not match.
        /// </summary>
        OptionVersionMismatch = 7,

        /// <summary>
        /// The controller is blacklisted.
        /// </summary>
        ControllerBlacklisted = 8,

        /// <summary>
        /// An external file exists twice.
        /// </summary>
        DoubleExternalFile = 9,

        /// <summary>
        /// An experimental kinematic is used.
        /// </summary>
        ExperimentalKinematic = 10,

        /// <summary>
        /// The generation is invalid.
        /// </summary>
        InvalidGeneration = 11,

        /// <summary>
        /// The option compatibility does not match.
        /// </summary>
        OptionCompatibilityMismatch = 12,

        /// <summary>
        /// The additional axes option is insufficient.
        /// </summary>
        InsufficientAdditionalAxesOption = 13,

        // Names the scripting API (100) uses for the same conflicts.
        ProjectControllerVersionMismatch = ControllerVersionMismatch,
        ControllersOfDifferentKrcTypes = DifferentKrcTypes,
        ControllerIncomplete = ControllerInComplete,
        ProjectOptionVersionMismatch = OptionVersionMismatch,
        ProjectDoubleExternal = DoubleExternalFile,
        ProjectControllerOptionCompatibilityMismatch = OptionCompatibilityMismatch
    }
}
