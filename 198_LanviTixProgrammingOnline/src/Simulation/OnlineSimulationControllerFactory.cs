using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.KrlController;
using LanviTix.Programming.Online.KrlController.Extensions;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Simulation
{
    /// <summary>
    /// An implementation of <see cref="ISimulationControllerFactory"/> that takes care of simulation controllers on online controllers.
    /// </summary>
    /// <threadsafety instance="false" static="false"/>
    [Export(typeof(ISimulationControllerFactory))]
    public class OnlineSimulationControllerFactory : ISimulationControllerFactory
    {
        private readonly IOnlineConnectionManager connectionManager;
        private readonly IMessageService messageService;
        private readonly ISimulationExtensionProvider simulationExtensionProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSimulationControllerFactory"/> class.
        /// </summary>
        /// <param name="simulationExtensionProvider">The simulation extension provider.</param>
        /// <param name="messageService">The message service.</param>
        /// <param name="connectionManager">The connection manager.</param>
        /// <exception cref="ArgumentNullException"><paramref name="simulationExtensionProvider"/> is <see langword="null"/>, <paramref name="messageService"/> is <c>null</c> or <paramref name="connectionManager"/> is <see langword="null"/>.</exception>
        [ImportingConstructor]
        public OnlineSimulationControllerFactory([Import]ISimulationExtensionProvider simulationExtensionProvider, [Import]IMessageService messageService, [Import]IOnlineConnectionManager connectionManager)
        {
            this.simulationExtensionProvider = simulationExtensionProvider ?? throw new ArgumentNullException(nameof(simulationExtensionProvider));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.connectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
        }

        /// <inheritdoc/>
        public ISimulationController GetController(IKrlRobotExecutor krlRobotExecutor)
        {
            // A null executor is an error, while an executor that is not online simply yields no
            // controller.
            if (krlRobotExecutor == null)
            {
                throw new ArgumentNullException(nameof(krlRobotExecutor));
            }

            // Null tells the caller that this factory does not handle this robot.
            if (!krlRobotExecutor.IsOnlineSimulation())
            {
                return null;
            }

            var component = krlRobotExecutor.Node.Component;

            var simulationControllerExtensions = simulationExtensionProvider.GetControllerExtensions(component);
            // Extensions providing controller extension possibilities for python (external interface), openGL, etc.
            var controllerExtensions = IoC.GetAll<IInterpreterExtensionProvider>().SelectMany(provider => provider.GetControllerExtensions(component)).ToList();
            // The position extension is always added, after those from the interpreter extension
            // providers.
            controllerExtensions.Add(new SimulationPositionExtension(component, IoC.Get<IRenderService>(), IoC.Get<IApplication>(), messageService));

            var connectionHandler = connectionManager.GetConnectionHandler(component);
            // When no connection is available, null is returned instead of throwing, so the robot
            // gets no online controller.
            if (connectionHandler.State == OnlineConnectionState.NotAvailable)
            {
                return null;
            }

            // A handler that is available but has no connector is an error and throws
            // EndpointNotFoundException.
            if (connectionHandler.GetControllerConnector() == null)
            {
                throw new EndpointNotFoundException(@"No valid connection found");
            }

            // Only the lazy wrapper is created here; the connection is opened on first use of
            // KrlController.
            var krlController = GetKrlController(connectionHandler, controllerExtensions);

            // SafeOnline robots get the watching controller, which refuses commands; every other
            // online mode gets the controller that drives the program.
            return component.GetKrlExecutor().OnlineSimulationMode == SimulationMode.SafeOnline
                ? new OnlineReadOnlySimulationController(component, krlController, simulationControllerExtensions)
                : new OnlineSimulationController(component, krlController, simulationControllerExtensions);
        }

        /// <summary>
        /// Returns a <see cref="KrlOnlineController"/> (wrapped in a <see cref="Lazy{T}"/>) based on the given <paramref name="connectionHandler"/> and <paramref name="controllerExtensions"/>.
        /// </summary>
        /// <param name="connectionHandler">The online connection handler.</param>
        /// <param name="controllerExtensions">The available krl controller extensions.</param>
        /// <returns>The krl controller wrapped in a <see cref="Lazy{T}"/>. It's not created here to allow correct async behavior when starting a simulation in safe online mode.</returns>
        private static Lazy<IKrlController> GetKrlController(IOnlineConnectionHandler connectionHandler, List<IKrlControllerExtension> controllerExtensions)
            => new Lazy<IKrlController>(() => new KrlOnlineController(connectionHandler, controllerExtensions));
    }
}
