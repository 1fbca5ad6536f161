/*
 * Before an online simulation starts, uploads project files for each online-executing component by
 * running the registered UploadFilesFromProjectCommand once per controller on the WPF UI thread.
 * The command is looked up in the IoC command registry on first use and then cached. Each run
 * receives a property collection naming the component, the source and target descriptions, and two
 * flags set to true: silent, and throw on cancel. Controllers without a program manager are
 * skipped.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Properties;
using LanviTix.Progress;
using LanviTix.ProgrammingCore.Online;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Simulation.Extensions
{
    using System;

    /// <inheritdoc cref="ISimulationExtension"/>
    [Export(typeof(ISimulationExtension))]
    public class UploadProgramsSimulationExtension : ISimulationExtension
    {
        #region Fields

        private IActionItem uploadCommand;

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public string DependsOn => "LanviTix.Programming.Simulation.Extensions.SynchronizeProgramsSimulationExtension";

        #endregion

        #region Public Members

        /// <inheritdoc />
        public bool IsApplyable(IEnumerable<ISimComponent> components)
        {
            if (components == null)
            {
                throw new ArgumentNullException(nameof(components));
            }

            // All three conditions must hold for the same component: online simulation, a
            // connection mode other than None, and the Online simulation mode.
            return components.Any(component =>
                                      {
                                          IKrlRobotExecutor krlExecutor = component.GetKrlExecutor();
                                          return krlExecutor.IsOnlineSimulation()
                                                 && krlExecutor.OnlineConnectionMode !=
                                                 OnlineConnectionMode.None
                                                 && krlExecutor.OnlineSimulationMode ==
                                                 SimulationMode.Online;
                                      });
        }

        /// <inheritdoc />
        public void OnSimulationInitialized(IEnumerable<ISimulationController> simulationControllers, IProgressReporter progressReporter, CancellationToken cancellationToken)
        {
            if (simulationControllers == null)
            {
                throw new ArgumentNullException(nameof(simulationControllers));
            }

            // The filter here tests only OnlineExecution, which differs from the test in
            // IsApplyable, so every controller with online execution is uploaded once this
            // extension runs.
            var onlineControllers = simulationControllers
                .Where(controller => controller.Component.GetKrlExecutor().OnlineExecution)
                .ToList();

            // With no online controller, nothing is reported and the command is never resolved.
            if (!onlineControllers.Any())
            {
                return;
            }

            progressReporter.Report(Resources.UploadAll);
            foreach (ISimulationController controller in onlineControllers)
            {
                var programManager = controller.Component.GetKrlExecutor()?.ProgramManager;
                if (programManager == null)
                {
                    continue;
                }

                PropertyCollection commandProperties = GetCommandProperties(controller);

                // Dispatcher.Invoke runs the command synchronously on the UI thread, so uploads
                // happen one controller at a time and this loop waits for each to finish.
                WpfApplication.MainApplication.Dispatcher.Invoke(() =>
                                                                 {
                                                                     UploadCommand.Execute(commandProperties);
                                                                 });
            }
        }

        /// <summary>
        /// Resolved by name from the command registry on first access and cached; if the lookup
        /// returns null, the ?? operator repeats the lookup on the next access.
        /// </summary>
        internal IActionItem UploadCommand => this.uploadCommand ?? (this.uploadCommand = IoC.Get<ICommandRegistry>().FindItem("UploadFilesFromProjectCommand"));

        private static PropertyCollection GetCommandProperties(ISimulationController controller)
        {
            var component = new UxProperty<ISimComponent>("Component", controller.Component);
            // Both flags are passed as true for every upload started from here.
            var throwExceptionOnCancel = new UxProperty<bool>("ThrowExceptionOnCancel", true);
            var silent = new UxProperty<bool>("Silent", true);
            var sourceDescription = new UxProperty<string>("SourceDescription", controller.Component.Name);
            // The target description is the host name of the executor's online address; the ?.
            // guards only against a missing executor.
            var targetDescription = new UxProperty<string>(
                "TargetDescription",
                controller.Component.GetKrlExecutor()?.OnlineAddress.GetHostName());

            var properties = new List<IProperty>
                                 {
                                     component,
                                     throwExceptionOnCancel,
                                     silent,
                                     sourceDescription,
                                     targetDescription
                                 };

            return new PropertyCollection(properties);
        }

        #endregion
    }
}
