using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     Class holding information about a schedule state change.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    [ExcludeFromCodeCoverage]
    public class ScheduleStateChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ScheduleStateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldState"> The old state.</param>
        /// <param name="newState"> The new state.</param>
        public ScheduleStateChangedEventArgs(ScheduleState oldState, ScheduleState newState)
        {
            // Plain value holder. Both states are captured at the moment the change is raised.
            OldState = oldState;
            NewState = newState;
        }

        /// <summary>
        ///     Gets the new state.
        /// </summary>
        public ScheduleState NewState { get; }

        /// <summary>
        ///     Gets the old state.
        /// </summary>
        public ScheduleState OldState { get; }
    }
}
