/*
 * Provides one shared lock condition that counts as locked whenever the simulation state is not
 * Stop. The instance is created on first read of Instance, where it takes the simulation control
 * from the container and subscribes to its state changes. Only changes into or out of Stop raise
 * RequerySuggested, so listeners re-check IsLocked just when its value can flip.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI
{
    /// <summary>
    ///   Applicable when simulation running.
    /// </summary>
    public sealed class SimulationLockCondition : ILockCondition
    {
        private readonly ISimulationControl simulationControl;
        /// <summary>
        /// Holds the shared instance; it is assigned once, on the first read of Instance.
        /// </summary>
        private static ILockCondition instance;

        private SimulationLockCondition()
        {
            simulationControl = IoC.Get<ISimulationControl>();
            simulationControl.SimulationStateChanged += SimulationControlSimulationStateChanged;
        }

        public event EventHandler RequerySuggested;

        /// <summary>
        /// Any state other than Stop counts as locked.
        /// </summary>
        public bool IsLocked => simulationControl.SimulationState != SimulationState.Stop;

        public Dictionary<string, bool> GetLockInfo()
        {
            // Returns one entry, keyed by the localized simulation-running text, with the current
            // lock state as its value.
            return new Dictionary<string, bool>
            {
                { Resources.LockSimulationRunning, IsLocked }
            };
        }

        public void Dispose()
        {
        }

        public void RaiseRequerySuggested()
        {
            RequerySuggested?.Invoke(this, EventArgs.Empty);
        }

        public static ILockCondition Instance => instance ?? (instance = new SimulationLockCondition());

        private void SimulationControlSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            // A repeated state changes nothing, so listeners are not disturbed.
            if (e.NewSimulationState == e.OldSimulationState)
            {
                return;
            }

            // If neither state is Stop, IsLocked was true and stays true, so no requery is raised.
            if ((e.OldSimulationState != SimulationState.Stop)
                && (e.NewSimulationState != SimulationState.Stop))
            {
                return;
            }

            RaiseRequerySuggested();
        }
    }
}
