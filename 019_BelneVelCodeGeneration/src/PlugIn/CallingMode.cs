namespace BelneVel.CodeGeneration.PlugIn
{
    /// <summary>
    /// Determines the kind of calling a plug-in
    /// </summary>
    public enum CallingMode
    {
        /// <summary>
        /// Calling plug-in in the new Thread
        /// </summary>
        Async,

        /// <summary>
        /// Calling plug-in in the same Thread
        /// </summary>
        Sync
    }
}
