using System;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    ///     Class holding information about an state change.
    /// </summary>
    /// <seealso cref="EventArgs" />
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="StateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldState"> The old state.</param>
        /// <param name="newState"> The new state.</param>
        public StateChangedEventArgs(RolloutState oldState, RolloutState newState)
        {
            // Holds the rollout state before and after the change. Both values are fixed at
            // construction.
            OldState = oldState;
            NewState = newState;
        }

        /// <summary>
        ///     Gets the new state.
        /// </summary>
        public RolloutState NewState { get; }

        /// <summary>
        ///     Gets the old state.
        /// </summary>
        public RolloutState OldState { get; }
    }
}
