namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The Lifetime enumeration defines the type of the lifetime
    /// of instances that are created by the containner.
    /// </summary>
    public enum Lifetime
    {
        /// <summary>
        /// No particular lifetime demand.
        /// </summary>
        None = 0,

        /// <summary>
        /// The instance should be created only one time.
        /// </summary>
        Singleton = 1
    }
}
