namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// This is an helper interface for classes that can create closeable objects.
    /// </summary>
    public interface ICloseable
    {
        /// <summary>
        /// Informs the caller that the client wants to close the created object.
        /// </summary>
        void Close();
    }
}
