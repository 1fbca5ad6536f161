using System;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Contains state change information for event recipients.
    /// </summary>
    public class SimulationStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both states are stored as passed in; no check is made that they differ.
        /// </summary>
        public SimulationStateChangedEventArgs(SimulationState oldSimulationState, SimulationState newSimulationState)
        {
            OldSimulationState = oldSimulationState;
            NewSimulationState = newSimulationState;
        }

        /// <summary>
        /// Gets the old simulation state.
        /// </summary>
        public SimulationState OldSimulationState { get; }

        /// <summary>
        /// Gets the new simulation state.
        /// </summary>
        public SimulationState NewSimulationState { get; }

        public override string ToString()
        {
            return $"{nameof(OldSimulationState)}: {OldSimulationState}, {nameof(NewSimulationState)}: {NewSimulationState}";
        }
    }
}
