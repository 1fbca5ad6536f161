using System;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Contains state changing information for event recipients.
    /// </summary>
    public class SimulationStateChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Cancel starts as false, and a handler sets it to true to veto the change from the
        /// current state to the new one.
        /// </summary>
        public SimulationStateChangingEventArgs(SimulationState currentSimulationState, SimulationState newSimulationState)
        {
            CurrentSimulationState = currentSimulationState;
            NewSimulationState = newSimulationState;
            Cancel = false;
        }

        /// <summary>
        /// Gets the current simulation state.
        /// </summary>
        public SimulationState CurrentSimulationState { get; }

        /// <summary>
        /// Gets the new simulation state.
        /// </summary>
        public SimulationState NewSimulationState { get; }

        /// <summary>
        /// Gets or sets whether the state change should be cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Includes Cancel, so logging after the handlers have run shows whether the change was
        /// vetoed.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(CurrentSimulationState)}: {CurrentSimulationState}, {nameof(NewSimulationState)}: {NewSimulationState}, {nameof(Cancel)}: {Cancel}";
        }
    }
}
