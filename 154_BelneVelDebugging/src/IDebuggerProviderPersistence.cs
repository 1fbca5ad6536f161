namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines a mechanism to persist debugger providers.
    /// </summary>
    public interface IDebuggerProviderPersistence
    {
        /// <summary>
        /// Gets the debugger providers.
        /// </summary>
        /// <returns>An enumeration of <see cref="IDebuggerProvider"/> instances.</returns>
        System.Collections.Generic.IEnumerable<IDebuggerProvider> GetProviders();
    }
}
