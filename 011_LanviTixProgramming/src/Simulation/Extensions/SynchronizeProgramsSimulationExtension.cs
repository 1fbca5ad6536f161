using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.Progress;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using TelveVo.Create3D;
using WpfApplication = TelveVo.Create3D.WpfApplication;

namespace LanviTix.Programming.Simulation.Extensions
{
    /// <summary>
    ///  Extension for executing the initialization of simulated programs.
    /// </summary>
    [Export(typeof(ISimulationExtension))]
    public class SynchronizeProgramsSimulationExtension : ISimulationExtension
    {
        /// <summary>
        ///  Gets the full name of the extension that must be applied before this one.
        /// </summary>
        public string DependsOn => typeof(GenerateCodeSimulationExtension).FullName;

        /// <summary>
        ///  Determines whether the extension is applyable to the given enumerable.
        /// </summary>
        /// <param name="components">The enumerable with the simulation components.</param>
        /// <returns><c>True</c> if the extension can be applied; otherwise <c>false</c>.</returns>
        public bool IsApplyable(IEnumerable<ISimComponent> components) => components.Any();

        /// <summary>
        ///  Called after simulation controllers have been initialized with BeginSimulation().
        /// </summary>
        /// <param name="simulationControllers">Simulation controllers that have been initialized.</param>
        /// <param name="progressReporter">Used to report progress to user.</param>
        /// <param name="cancellationToken">Used to wait or cancel long running code execution.</param>
        public void OnSimulationInitialized(
            IEnumerable<ISimulationController> simulationControllers, IProgressReporter progressReporter,
            System.Threading.CancellationToken cancellationToken)
        {
            // Synchronize runs on the main window's dispatcher; Invoke blocks until every
            // controller has been synchronized.
            var synchronizeProgramsAction = new Action(() =>
            {
                foreach (var simulationController in simulationControllers)
                {
                    simulationController.Component.GetKrlExecutor()?.ProgramManager?.Synchronize(true);
                }
            });
            WpfApplication.MainWindow.Dispatcher.Invoke(synchronizeProgramsAction);
        }
    }
}
