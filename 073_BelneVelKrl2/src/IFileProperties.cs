namespace BelneVel.Krl2
{
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Suppression settings for a file, queried per identifier, either inside a function or across
    /// the whole file.
    /// </summary>
    public interface IFileProperties
    {
        /// <summary>
        /// Determines if the specified identifier is suppressed within the specified function.
        /// </summary>
        /// <param name="function">
        /// The function that should be checked.
        /// </param>
        /// <param name="identifier">
        /// The identifier that should be checked.
        /// </param>
        /// <returns>
        /// Returns true if suppressed, otherwise false.
        /// </returns>
        bool IsSuppressed(IKrlFunction function, string identifier);

        /// <summary>
        /// Determines if the specified identifier is suppressed.
        /// </summary>
        /// <param name="identifier">
        /// The identifier that should be checked.
        /// </param>
        /// <returns>
        /// Returns true if suppressed, otherwise false.
        /// </returns>
        bool IsSuppressed(string identifier);
    }
}
