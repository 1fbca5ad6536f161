namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines methods to cache the loading of debugger instances for <see cref="IDebuggerProvider"/> instances.
    /// </summary>
    public interface IDebuggerCache
    {
        /// <summary>
        /// Attempts to get the debugger info of the specified interpreter path from the cache.
        /// </summary>
        /// <param name="interpreterPath">The interpreter path identifying to the debugger info.</param>
        /// <param name="debuggerInfo">The debugger info.</param>
        /// <returns><value>True</value> if successful, otherwise <value>false</value>.</returns>
        bool TryGet(string interpreterPath, out DebuggerInfo debuggerInfo);
    }
}
