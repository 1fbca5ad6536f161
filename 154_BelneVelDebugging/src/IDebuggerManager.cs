using System;
using System.Collections.Generic;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Defines a centralized class to manage <see cref="IDebugger"/> instances.
    /// </summary>
    public interface IDebuggerManager
    {
        /// <summary>
        /// Occurs if another debugger has been made the active debugger.
        /// </summary>
        event EventHandler<ActiveDebuggerChangedEventArgs> ActiveDebuggerChanged;

        /// <summary>
        /// Occurs if a debugger has been added to the manager.
        /// </summary>
        event EventHandler<DebuggerChangedEventArgs> DebuggerAdded;

        /// <summary>
        /// Occurs if a debugger has been removed from the manager.
        /// </summary>
        event EventHandler<DebuggerChangedEventArgs> DebuggerRemoved;

        /// <summary>
        /// Returns an ordered list of available debuggers.
        /// </summary>
        IReadOnlyList<IDebugger> Debuggers { get; }

        /// <summary>
        /// Attaches the specified debugger to the manager.
        /// </summary>
        /// <param name="debugger">The debugger to be activated.</param>
        void Activate(IDebugger debugger);

        /// <summary>
        /// Gets the debugger instance associated with the specified uri.
        /// </summary>
        /// <param name="uri">The uri to find the debugger by.</param>
        /// <returns>The debugger instance; otherwise <value>null</value>.</returns>
        IDebugger GetDebugger(string uri);

        /// <summary>
        /// Gets the debugger instances associated with the specified uri.
        /// </summary>
        /// <param name="uri">The uri to find the debugger by.</param>
        /// <returns>The available debugger instances; otherwise empty collection.</returns>
        IEnumerable<IDebugger> GetDebuggers(string uri);
    }
}
