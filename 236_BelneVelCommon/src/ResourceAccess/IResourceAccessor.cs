namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// Reads localized strings by key.
    /// </summary>
    public interface IResourceAccessor
    {
        /// <summary>
        /// The string of <paramref name="key"/> in the current culture, formatted with <paramref name="args"/> if any.
        /// </summary>
        /// <param name="requester">The object asking (for diagnostics only).</param>
        string GetString(object requester, string key, params object[] args);
    }
}
