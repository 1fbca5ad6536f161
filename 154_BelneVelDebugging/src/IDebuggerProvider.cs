using System;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines a mechanism to discover <see cref="IDebugger"/> instances.
    /// </summary>
    public interface IDebuggerProvider
    {
        /// <summary>
        /// Occurs if a debugger value has been removed from the manager.
        /// </summary>
        event EventHandler<DebuggerChangedEventArgs> DebuggerRemoved;

        /// <summary>
        /// Gets the debugger instances associated with the specified uri.
        /// </summary>
        /// <param name="uri">The uri to find the debugger by.</param>
        /// <returns>The available debuger instances, otherwise empty collection.</returns>
        System.Collections.Generic.IEnumerable<IDebugger> GetDebuggers(string uri);
    }
}
