namespace BelneVel.Editors.Events
{
    /// <summary>
    /// Specifies on which thread a delegate will be executed.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>
        /// The delegate will be executed on the same thread that the event was raised.
        /// </summary>
        PublisherThread,

        /// <summary>
        /// The delegate will execute on the UI thread (most common for UI updates).
        /// </summary>
        UIThread,

        /// <summary>
        /// The delegate will be executed on a background thread.
        /// </summary>
        BackgroundThread,
    }
}
