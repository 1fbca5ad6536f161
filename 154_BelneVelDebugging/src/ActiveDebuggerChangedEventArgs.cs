using System;
using JetBrains.Annotations;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Provides information about an event that is raised when the active debugger changes.
    /// </summary>
    public class ActiveDebuggerChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDebuggerChangedEventArgs"/> class.
        /// </summary>
        /// <param name="activated">The debugger that has been activated.</param>
        /// <param name="deactivated">The debugger that has been deactivated.</param>
        public ActiveDebuggerChangedEventArgs([CanBeNull] IDebugger activated, [CanBeNull] IDebugger deactivated)
        {
            // Either side may be null, for example when the first debugger becomes active or the
            // last one is deactivated.
            Activated = activated;
            Deactivated = deactivated;
        }

        /// <summary>
        /// Gets the active debugger.
        /// </summary>
        [CanBeNull]
        public IDebugger Activated { get; }

        /// <summary>
        /// Gets the deactivated debugger.
        /// </summary>
        [CanBeNull]
        public IDebugger Deactivated { get; }
    }
}
