namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// An enumeration of deployment conflicts that can be encountered during deployment.
    /// </summary>
    public enum ScriptingDeploymentConflictType
    {
        /// <summary>
        /// The conflict type is unknown, e.g. conflicts added in newer WorkVisual installations.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Controllers are in different, unallowed cells.
        /// </summary>
        ControllersInDifferentCells = 1,

        /// <summary>
        /// Controller (OS) version does not match the version of the StepFile deployment package.
        /// </summary>
        ControllerVersionMismatch = 2,

        /// <summary>
        /// Controllers have different KRC types (desktop/cabinet).
        /// </summary>
        DifferentKrcTypes = 3,

        /// <summary>
        /// Deployment package cell name does not match the deployment target.
        /// </summary>
        CellNameMismatch = 4,

        /// <summary>
        /// A controller has incomplete deployment package version information.
        /// </summary>
        ControllerInComplete = 5,

        /// <summary>
        /// Deployment package controller name does not match the deployment target.
        /// </summary>
        ControllerNameMismatch = 6,

        /// <summary>
        /// Option version in deployment package does not match installed option version.
        /// </summary>
        OptionVersionMismatch = 7,

        /// <summary>
        /// Controller (OS) version is blacklisted for executing deployment packages.
        /// </summary>
        ControllerBlacklisted = 8,

        /// <summary>
        /// A file to be installed is already installed.
        /// </summary>
        DoubleExternalFile = 9,

        /// <summary>
        /// Option is incompatible with another option.
        /// </summary>
        OptionCompatibilityMismatch = 10,

        /// <summary>
        /// There are too few axes in the deployment package for the installed options.
        /// </summary>
        InsufficientAdditionalAxesOption = 11,
    }
}
