/*
 * Runs during controller initialization to make an online controller's KRL interpreter run the
 * configured program. It reads the program module name from the component's executor configuration
 * and maps it to a controller path. It then stops and deselects whatever module is currently
 * selected, and selects the new one. Progress is reported at 0.25, 0.5, 0.75 and 1.0, and
 * cancellation is checked before each change to the controller. A service fault from the select
 * call is rethrown as a simulation initialization exception tied to the controller.
 */
namespace LanviTix.Programming.Online.Simulation.Extensions
{
    using System;
    using System.ComponentModel.Composition;
    using System.IO;
    using Landalia.Logging;
    using LanviTix.ProgrammingCore.Execution;
    using LanviTix.ProgrammingCore.Online;
    using LanviTix.Programming.Online.Properties;
    using LanviTix.ProgrammingCore.Simulation;
    using BelneVel.KrlController.Core;
    using BelneVel.OnlineServicesFacade;
    using LanviTix.Progress;
    using JetBrains.Annotations;
    using TelveVo.Create3D;
    using System.Threading;

    /// <inheritdoc cref="ISimulationControllerExtension"/>
    [Export(typeof(ISimulationControllerExtension))]
    public class SelectModuleSimulationControllerExtension : ISimulationControllerExtension
    {
        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<SelectModuleSimulationControllerExtension>();

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public double? Priority { get; } = 10;
        #endregion

        #region Public Members


        /// <inheritdoc />
        public bool IsApplyable([NotNull] ISimComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            var krlExecutor = component.GetKrlExecutor();
            // Both conditions must hold; a component that executes online but uses any other
            // simulation mode returns false.
            return krlExecutor.OnlineExecution && krlExecutor.OnlineSimulationMode == SimulationMode.Online;
        }

        /// <inheritdoc />
        public void OnCreated(ISimulationController controller)
        {
        }

        /// <inheritdoc />
        public void OnDisposed(ISimulationController controller)
        {
        }

        /// <inheritdoc />
        public void OnInitialized(
            [NotNull] ISimulationController controller,
            IProgressReporter progressReporter,
            CancellationToken cancellationToken)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // Offline controllers return here without reporting any progress, so the reporter
            // never reaches 1.0 for them.
            if (controller.SimulationMode == SimulationMode.Offline)
            {
                return;
            }

            progressReporter?.Report(Resources.DeterminingModuleToSelect, 0.25);

            // Retrieve name of module to select.
            string activeProgramPath = GetSelectedProgram(controller);
            // A null module name skips selection entirely and falls through to the final success
            // report, leaving whatever module is already selected untouched.
            if (activeProgramPath != null)
            {
                string krcActiveProgramPath = GetKrcPath(activeProgramPath);
                Logger.Debug("Converted active program path '{0}' to KRC path '{1}'", activeProgramPath, krcActiveProgramPath);
                string previouslySelectedModule = controller.KrlController.GetInterpreter(InterpreterType.Krl).Path;
                Logger.Debug("'{0}' is currently selected on controller", previouslySelectedModule);

                // Stop and deselect run only when the interpreter reports a non-empty path; with
                // an empty path the code goes straight to selection.
                if (!string.IsNullOrEmpty(previouslySelectedModule))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Deselect previously running module.
                    progressReporter?.Report(string.Format(Resources.DeselectingModule, previouslySelectedModule), 0.5);

                    // The running module is stopped first and only then deselected, in that order
                    // on the same interpreter.
                    controller.KrlController.GetInterpreter(InterpreterType.Krl).Stop();
                    controller.KrlController.GetInterpreter(InterpreterType.Krl).Deselect();

                    Logger.Debug("'{0}' successfully deselected", previouslySelectedModule);
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Select program to be executed.
                progressReporter?.Report(string.Format(Resources.SelectingModule, krcActiveProgramPath), 0.75);
                try
                {
                    controller.KrlController.Select(InterpreterType.Krl, krcActiveProgramPath);
                    Logger.Debug("'{0}' successfully selected", krcActiveProgramPath);
                }
                catch (OnlineServiceFaultException ex)
                {
                    Logger.Debug("Error while selecting the module '{0}'. {1}", krcActiveProgramPath, ex.Message);
                    // The service fault becomes the exception built by
                    // ToSimulationInitializeException for this controller, so callers see an
                    // initialization failure instead of the raw fault.
                    throw ex.ToSimulationInitializeException(controller);
                }
            }

            progressReporter?.Report(Resources.ModuleSuccessfullySelected, 1.0);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps only the file name without its extension and puts it under /R1/; for example, a
        /// path ending in Main.src becomes /R1/Main, and any folders in the input are dropped.
        /// </summary>
        private static string GetKrcPath(string path)
        {
            return $"/R1/{Path.GetFileNameWithoutExtension(path)}";
        }

        private static string GetSelectedProgram(ISimulationController controller)
        {
            // Returns null when the executor has no program manager or no simulation
            // configuration, which makes OnInitialized skip selection.
            return controller.Component.GetKrlExecutor().ProgramManager?.SimulationConfiguration?.ProgramModuleName;
        }

        #endregion
    }
}
