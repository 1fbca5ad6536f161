/*
 * Builds an IntegratedSimulationController for a KRL robot executor, but only when that executor
 * runs an offline simulation; otherwise it returns null, so callers must handle a missing
 * controller. The controller receives the injected application, message service and machine info
 * provider. It also receives the interpreter extension providers resolved from the IoC container
 * and the controller extensions that the extension provider selects for the executor's component.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using JetBrains.Annotations;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation.Factory
{
    /// <summary>
    ///  Factory for <see cref="IntegratedSimulationController"/>.
    /// </summary>
    [Export(typeof(ISimulationControllerFactory))]
    internal class IntegratedSimulationControllerFactory : ISimulationControllerFactory
    {
        private readonly IApplication application;
        private readonly ISimulationExtensionProvider extensionProvider;
        private readonly IMessageService messageService;
        private readonly IAdditionalMachineInfoProvider machineInfoProvider;

        [ImportingConstructor]
        public IntegratedSimulationControllerFactory(
            [Import] IApplication application,
            [Import] ISimulationExtensionProvider extensionProvider,
            [Import] IMessageService messageService,
            [Import] IAdditionalMachineInfoProvider machineInfoProvider)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.extensionProvider = extensionProvider ?? throw new ArgumentNullException(nameof(extensionProvider));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            // Unlike the other three imports, this one is stored without a null check, so a null
            // provider is passed on to every controller as it is.
            this.machineInfoProvider = machineInfoProvider;
        }

        /// <summary>
        /// Returns a <see cref="ISimulationController"/> for a robot executor.
        /// </summary>
        /// <param name="krlRobotExecutor">The KRL robot executor for that to return a controller.</param>
        /// <returns><c>null</c> if the robot executor is not available for offline simulation; otherwise the <see cref="ISimulationController"/>.</returns>
        public ISimulationController GetController(IKrlRobotExecutor krlRobotExecutor)
        {
            if (krlRobotExecutor == null)
            {
                throw new ArgumentNullException(nameof(krlRobotExecutor));
            }

            if (!krlRobotExecutor.IsOfflineSimulation())
            {
                return null;
            }

            // Resolved from the Caliburn.Micro IoC container on every call and copied into a list,
            // so each new controller gets its own snapshot of the registered providers.
            var dequeueExtensions = IoC.GetAll<IInterpreterExtensionProvider>().ToList();
            // Extensions are chosen per component, so two executors can receive different
            // controller extension sets.
            var extensions = this.extensionProvider.GetControllerExtensions(krlRobotExecutor.Node.Component);
            return new IntegratedSimulationController(
                this.application, krlRobotExecutor, this.messageService, this.machineInfoProvider, dequeueExtensions, extensions);
        }
    }
}
