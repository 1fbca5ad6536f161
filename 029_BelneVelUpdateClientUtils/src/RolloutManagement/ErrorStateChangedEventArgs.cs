/*
 * Event data carrying an error state before and after a change, so handlers can react to the
 * transition and not only to the new value.
 */
using System;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public class ErrorStateChangedEventArgs : EventArgs
    {
        public ErrorStateChangedEventArgs(ErrorState oldState, ErrorState newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public ErrorState NewState { get; }

        public ErrorState OldState { get; }
    }
}
