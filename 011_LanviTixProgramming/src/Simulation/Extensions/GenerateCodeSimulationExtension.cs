using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.MadaService;
using LanviTix.Progress;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;
using WpfApplication = TelveVo.Create3D.WpfApplication;

namespace LanviTix.Programming.Simulation.Extensions
{
    /// <summary>
    /// Extension for executing the HMI code generation.
    /// </summary>
    [Export(typeof(ISimulationExtension))]
    public class GenerateCodeSimulationExtension : ISimulationExtension
    {
        private readonly IMadaServiceManager codeGeneration;

        [ImportingConstructor]
        public GenerateCodeSimulationExtension(
            [Import] IMadaServiceManager codeGeneration)
        {
            this.codeGeneration = codeGeneration ?? throw new ArgumentNullException(nameof(codeGeneration));
        }
        
        /// <summary>
        /// Gets the name of the extension that must be applied before this one.
        /// </summary>
        public string DependsOn => typeof(VerifyControllerVersionSimulationExtension).FullName;

        /// <summary>
        /// Determines whether the extension is applyable to the given enumerable.
        /// </summary>
        /// <param name="components">The enumerable with the simulation components.</param>
        /// <returns><c>True</c> if the extension can be applied; otherwise <c>false</c>.</returns>
        public bool IsApplyable([NotNull] IEnumerable<ISimComponent> components)
        {
            if (components == null)
            {
                throw new ArgumentNullException(nameof(components));
            }

            return components.Any(component => component.GetKrlExecutor().IsOfflineSimulation() ||
                                               (component.GetKrlExecutor().IsOnlineSimulation() &&
                                                component.GetKrlExecutor().OnlineConnectionMode != OnlineConnectionMode.UseRRS));
        }

        /// <summary>
        /// Called after simulation controllers have been initialized with BeginSimulation().
        /// </summary>
        /// <param name="simulationControllers">Simulation controllers that have been initialized.</param>
        /// <param name="progressReporter">Used to report progress to user.</param>
        /// <param name="cancellationToken">Used to wait or cancel long running code execution.</param>
        /// <exception cref="ArgumentNullException">If the argument is NULL.</exception>
        /// <exception cref="OperationCanceledException">If the cancellation token is cancelled.</exception>
        public void OnSimulationInitialized(
            IEnumerable<ISimulationController> simulationControllers, IProgressReporter progressReporter,
            System.Threading.CancellationToken cancellationToken)
        {
            if (simulationControllers == null)
            {
                throw new ArgumentNullException(nameof(simulationControllers));
            }

            // Programs are synchronized on the UI dispatcher and before code generation, so
            // generation works from the current program state.
            var synchronizeProgramsAction = new Action(() =>
            {
                foreach (var simulationController in simulationControllers)
                {
                    simulationController.Component.GetKrlExecutor()?.ProgramManager?.Synchronize(true);
                }
            });
            WpfApplication.MainWindow.Dispatcher.Invoke(synchronizeProgramsAction);
            
            var components = simulationControllers.Select(controller => controller.Component)
                .ToList();
            var offlineComponents = components.Where(
                    component => component.GetKrlExecutor().IsOfflineSimulation())
                .ToList();
            if (offlineComponents.Any())
            {
                this.GenerateCode(offlineComponents, progressReporter, cancellationToken);
            }

            // Online components connected through RRS are skipped; only the other online
            // components get their tool and base data patched.
            var onlineComponents = components.Where(
                    component => component.GetKrlExecutor().IsOnlineSimulation() &&
                                 component.GetKrlExecutor().OnlineConnectionMode != OnlineConnectionMode.UseRRS)
                .ToList();
            if (onlineComponents.Any())
            {
                this.UpdateToolsAndBases(onlineComponents, progressReporter, cancellationToken);
            }
        }

        /// <summary>
        /// Executes the generation of the source code.
        /// </summary>
        private void GenerateCode(
            ICollection<ISimComponent> components, IProgressReporter progress, System.Threading.CancellationToken cancellationToken)
        {
            progress.Report(Programming.Properties.Resources.InitializeSimulationGenerateCode);
            // Generation depends on the mode flag passed here and is cancelled through the token.
            codeGeneration.Generate(
                components, CodeGenerationMode.GenerateIfMadaInGlobalModuleArcNew, progress, cancellationToken);
        }

        /// <summary>
        /// Updates the tools and bases in simulated controller.
        /// </summary>
        private void UpdateToolsAndBases(
            IEnumerable<ISimComponent> components, IProgressReporter progress, System.Threading.CancellationToken cancellationToken)
        {
            foreach (var component in components)
            {
                // Cancellation is checked once per component, so a component that has started
                // patching is finished first.
                cancellationToken.ThrowIfCancellationRequested();

                // The cast gives null when the component has no RRS robot controller, and that
                // null is passed on to the patcher.
                TelveVo.Create3D.IRrsRobotController rrsRobotController =
                     component.GetBehavior(BehaviorType.RRSRobotController) as TelveVo.Create3D.IRrsRobotController;
                IKrlFileSystem krlFileSystem = component.GetKrlExecutor().ProgramManager.KrlFileSystem;
                IKrlModelManager krlModelManager = component.GetKrlExecutor().ProgramManager.KrlModelManager;

                progress.Report(Programming.Properties.Resources.InitializeSimulationUpdateToolsAndBases);
                MadaFilePatcher.PatchKrlConfigDat(rrsRobotController, krlFileSystem, krlModelManager);
            }
        }
        
        public SimulationMode[] SimulationModes =>
            new[] { SimulationMode.Offline, SimulationMode.Online, SimulationMode.OfflineInRrs};
    }
}
