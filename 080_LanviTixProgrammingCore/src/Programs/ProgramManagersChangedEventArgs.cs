using System;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// <see cref="EventArgs"/> used as event arguments to events describing
    /// an added, removed or updated <see cref="IProgramManager"/>. 
    /// </summary>
    public class ProgramManagersChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramManagersChangedEventArgs"/> class.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <param name="programManager">The program manager.</param>
        public ProgramManagersChangedEventArgs(ProgramManagersChangeType changeType,
            IProgramManager programManager)
        {
            // For Removed, the manager passed here has already been disposed by the time handlers
            // run.
            this.ChangeType = changeType;
            this.ProgramManager = programManager;
        }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        public ProgramManagersChangeType ChangeType { get; }

        /// <summary>
        /// Gets the program manager.
        /// </summary>
        public IProgramManager ProgramManager { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString() =>
            $"ChangeType: {ChangeType}, ProgramManager: {ProgramManager}";
    }
}
