namespace BelneVel.Update.PackageUtils
{
    /// <summary>
    /// Defines what to do after building a job file has returned a warning.
    /// </summary>
    public enum ContinuationMode
    {
        /// <summary>
        /// Continues the execution.
        /// </summary>
        Continue,

        /// <summary>
        /// Skipps the packages with the warning.
        /// </summary>
        Skipp,

        /// <summary>
        /// Stops the execution of the entire build process.
        /// </summary>
        Break,

        /// <summary>
        /// Throws native .NET exceptions in order to stop the execution of the entire build process.
        /// </summary>
        Throw
    }
}
