/*
 * Checks, when a simulation starts, that every robot in a RoboTeam executes its motion the same
 * way. For each controller whose component belongs to a team and has a KRL executor, its mode is
 * compared with that of every other team member that also has one. The first mismatch aborts
 * initialization with a SimulationInitializationException naming both components and their modes.
 * Components outside a team or without an executor are skipped, and progress is reported as
 * complete only after all checks pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using LanviTix.Progress;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.ProgrammingCore.Simulation;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Simulation.Extensions
{
    [Export(typeof(ISimulationExtension))]
    public class VerifyNoMixedModeForRoboTeamSimulationExtension : ISimulationExtension
    {
        /// <summary>
        /// The three motion execution modes being compared; GetSimulationMode maps each executor to
        /// exactly one of them.
        /// </summary>
        private enum CurrentSimulationMode
        {
            Rcs,
            Vc,
            Online
        }


        /// <summary>
        /// No other extension has to run before this one.
        /// </summary>
        public string DependsOn
        {
            get { return null; }
        }

        /// <summary>
        /// Accepts any set of components; the filtering happens per controller in
        /// OnSimulationInitialized.
        /// </summary>
        public bool IsApplyable(IEnumerable<ISimComponent> components)
        {
            return true;
        }

        public void OnSimulationInitialized(IEnumerable<ISimulationController> simulationControllers, IProgressReporter progressReporter, CancellationToken cancellationToken)
        {
            foreach (ISimulationController simulationController in simulationControllers)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Check if there is a RoboTeam for the controlled component. 
                IRoboTeam currentRoboTeam = simulationController.Component.GetRoboTeam();
                if (currentRoboTeam == null)
                {
                    // Only continue if the controlled component is part of a RoboTeam.
                    continue;
                }

                var currentKrlExecutor = simulationController.Component.GetKrlExecutor();
                if (currentKrlExecutor == null)
                {
                    continue;
                }

                CurrentSimulationMode currentMode = GetSimulationMode(currentKrlExecutor);

                // The first controller reached in a mismatched pair throws, so its component is
                // named first in the message.
                foreach (var otherRoboTeamMember in currentRoboTeam.GetMembers().Where(m => m != simulationController.Component))
                {
                    var otherKrlExecutor = otherRoboTeamMember.GetKrlExecutor();
                    if (otherKrlExecutor == null)
                    {
                        continue;
                    }

                    CurrentSimulationMode otherMode = GetSimulationMode(otherKrlExecutor);
                    if (currentMode != otherMode)
                    {
                        throw CreateMixedModeException(simulationController.Component, currentMode, otherRoboTeamMember, otherMode);
                    }
                }
            }

            // Reached only if no mismatch was thrown, and then reports full progress.
            progressReporter.Report(1);
        }

        private SimulationInitializationException CreateMixedModeException(ISimComponent component1, CurrentSimulationMode mode1, ISimComponent component2, CurrentSimulationMode mode2)
        {
            // One description line per component, followed by the shared explanation text.
            string message =
                GetSimulationModeDescription(component1, mode1) + Environment.NewLine +
                GetSimulationModeDescription(component2, mode2) + Environment.NewLine +
                Properties.Resources.MixedMotionExecution;

            return new SimulationInitializationException(message);
        }

        private string GetSimulationModeDescription(ISimComponent component, CurrentSimulationMode mode)
        {
            switch (mode)
            {
                case CurrentSimulationMode.Rcs:
                    return string.Format(Properties.Resources.RcsMotionExecution, component.Name);
                case CurrentSimulationMode.Vc:
                    return string.Format(Properties.Resources.IntegratedMotionExecution, component.Name);
                case CurrentSimulationMode.Online:
                    return string.Format(Properties.Resources.OnlineMotionExecution, component.Name);
                default:
                    // Guards against any value outside the three listed modes.
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        /// <summary>
        /// Online execution takes priority: the real online mode counts as Rcs and any other online
        /// mode as Online. Offline, an executor whose original executor has an RRS controller with
        /// UseRcs set counts as Rcs; every other case, including a missing original executor or
        /// controller, counts as Vc.
        /// </summary>
        private CurrentSimulationMode GetSimulationMode(IKrlRobotExecutor krlRobotExecutor)
        {
            if (krlRobotExecutor.OnlineExecution)
            {
                if (krlRobotExecutor.OnlineSimulationMode == SimulationMode.Real)
                {
                    return CurrentSimulationMode.Rcs;
                }

                return CurrentSimulationMode.Online;
            }

            var rrsRobotController = krlRobotExecutor.OriginalExecutor?.RrsRobotController;
            if (rrsRobotController != null)
            {
                if (rrsRobotController.UseRcs)
                {
                    return CurrentSimulationMode.Rcs;
                }
                else
                {
                    return CurrentSimulationMode.Vc;
                }
            }

            return CurrentSimulationMode.Vc;
        }
    }
}
