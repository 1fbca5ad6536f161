namespace BelneVel.CoreUtil.DependencyInjection
{
    /// <summary>
    /// How long a resolved instance is kept.
    /// </summary>
    public enum Lifetime
    {
        /// <summary>
        /// A new instance for each resolve request; within one request (the whole object graph) it
        /// is shared.
        /// </summary>
        PerResolveRequest = 0,

        /// <summary>
        /// One instance for the container.
        /// </summary>
        Singleton = 1,

        SINGLETON = Singleton,

        Container = Singleton,

        /// <summary>
        /// One instance for the whole process, shared by all containers.
        /// </summary>
        PerProcess = 2,
    }
}
