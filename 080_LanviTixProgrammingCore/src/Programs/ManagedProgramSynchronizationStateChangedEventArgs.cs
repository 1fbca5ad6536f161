/*
 * Event data for a sync state change, holding the program and its old state. The new state is not
 * stored: ToString reads it live from Program, so it shows whatever state the program has when
 * called.
 */
using System;

namespace LanviTix.ProgrammingCore.Programs
{
    public class ManagedProgramSynchronizationStateChangedEventArgs : EventArgs
    {
        public ManagedProgramSynchronizationStateChangedEventArgs(IManagedProgram program, SynchronizationState oldState)
        {
            Program = program;
            OldState = oldState;
        }

        public IManagedProgram Program { get; }

        public SynchronizationState OldState { get; }

        public override string ToString()
        {
            return $"Program: {Program?.Name}, OldState: {OldState}, NewState: {Program?.SynchronizationState}";
        }
    }
}
