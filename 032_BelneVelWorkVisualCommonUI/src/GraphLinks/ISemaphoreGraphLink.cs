namespace BelneVel.WorkVisualCommonUI.GraphLinks
{
    /// <summary>
    /// Graph link representing a semaphore connection.
    /// </summary>
    public interface ISemaphoreGraphLink : IGraphLink
    {
        /// <summary>
        /// Gets a value indicating whether this link is the master side.
        /// </summary>
        bool Master { get; }
    }
}
