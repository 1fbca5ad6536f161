namespace BelneVel.SignalConnection.KrcIoAdapter.Merge.Contracts
{
    /// <summary>
    /// Kinds of elements suppoting merging.
    /// </summary>
    public enum ManagerType
    {
        /// <summary>
        /// Configuration.
        /// </summary>
        Configuration,
        
        /// <summary>
        /// Files.
        /// </summary>
        Files,

        /// <summary>
        /// Entire project.
        /// </summary>
        Project
    }
}
