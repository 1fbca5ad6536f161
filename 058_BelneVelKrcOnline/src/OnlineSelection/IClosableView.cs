namespace BelneVel.KrcOnline.OnlineSelection
{
    /// <summary>
    /// Interface for View with has a close method to close gracefully
    /// </summary>
    public interface IClosableView
    {
        /// <summary>
        /// Closes this view with the given dialog result.
        /// </summary>
        /// <param name="result">The dialog result to close with.</param>
        void Close(bool result);
    }
}
