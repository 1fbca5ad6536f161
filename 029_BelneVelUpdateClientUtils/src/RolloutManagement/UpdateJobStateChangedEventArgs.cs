using BelneVel.Update.Core;
using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     Class holding information about an update job state change.
    /// </summary>
    /// <seealso cref="T:System.EventArgs" />
    [ExcludeFromCodeCoverage]
    public class UpdateJobStateChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="UpdateJobStateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldState"> The old state.</param>
        /// <param name="newState"> The new state.</param>
        public UpdateJobStateChangedEventArgs(UpdateJobState? oldState, UpdateJobState? newState)
        {
            // Null on either side means no job, or no state known, at that moment.
            OldState = oldState;
            NewState = newState;
        }

        /// <summary>
        ///     Gets the new state.
        /// </summary>
        public UpdateJobState? NewState { get; }

        /// <summary>
        ///     Gets the old state.
        /// </summary>
        public UpdateJobState? OldState { get; }
    }
}
