namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Runtime behavior of the deployment.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Nothing to do.
        /// </summary>
        None,

        /// <summary>
        /// Copies the deployment content from source to destination.
        /// </summary>
        Copy,

        /// <summary>
        /// Copies the deployment content from source to destination only
        /// if item does not exist at destination.
        /// </summary>
        CopyOnlyOnce,

        /// <summary>
        /// Creates the deployment content's data at destination.
        /// </summary>
        Create,

        /// <summary>
        /// Registers the deployment content onto the destination system.
        /// </summary>
        Register,

        /// <summary>
        /// Executes the deployment content at destination.
        /// </summary>
        Execute,

        /// <summary>
        /// Reconfigure the robot controller at destination.
        /// </summary>
        Reconfigure,

        /// <summary>
        /// Does a coldstart of the robot controller at destination.
        /// </summary>
        ColdStart,
        Add,
        Install,
        Nothing,
        Replace,
        Send,
        Undefined,
        Ignore,
        Deploy,
        none,
        copy,
        create,
        delete,

        /// <summary>
        /// Starts the item at destination (e.g. a backup to be restored).
        /// </summary>
        Start,
        // Names used by the TreeViews code.
        NONE = None,
        COPY = Copy,
        Unknown = Undefined,
        // Names used by the XML generation: a file brought up to date, a file left as it is.
        Update = 100,
        Skip = 101,
    }
}
