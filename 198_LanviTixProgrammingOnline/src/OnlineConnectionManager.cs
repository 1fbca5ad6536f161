/*
 * Creates and keeps one OnlineConnectionHandler per world component that has a KRL executor, and
 * hands each handler to that executor. Initialize scans the existing components first and only
 * then subscribes to world add and remove events. Exit unsubscribes, disposes the handlers and
 * clears the map. ConnectionsChanged is raised whenever the set of handlers changes, and once more
 * after the initial scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Programming.Online.Connection;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Execution;

namespace LanviTix.Programming.Online
{
    [Export(typeof(IOnlineConnectionManager))]
    [Export(typeof(IPlugin))]
    public class OnlineConnectionManager : IOnlineConnectionManager, IPlugin
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineConnectionManager>();

        private readonly IApplication application;
        private readonly IConnectorFactory connectorFactory;
        private readonly IFacadeFactory facadeFactory;
        /// <summary>
        /// Keyed by component. The ContainsKey checks before each add keep it to at most one
        /// handler per component.
        /// </summary>
        private readonly Dictionary<ISimComponent, IOnlineConnectionHandler> currentConnections;
        private readonly IMessageService messageService;

        [ImportingConstructor]
        public OnlineConnectionManager([Import] IApplication application, [Import] IMessageService messageService, IConnectorFactory connectorFactory, IFacadeFactory facadeFactory)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.connectorFactory = connectorFactory ?? throw new ArgumentNullException(nameof(connectorFactory));
            this.facadeFactory = facadeFactory ?? throw new ArgumentNullException(nameof(facadeFactory));
            currentConnections = new Dictionary<ISimComponent, IOnlineConnectionHandler>();
        }

        public event EventHandler ConnectionsChanged;

        /// <summary>
        /// Returns the dictionary's live value collection, so later additions and removals show up
        /// in it; it is not a snapshot.
        /// </summary>
        public IReadOnlyCollection<IOnlineConnectionHandler> Connections => currentConnections.Values;

        public IOnlineConnectionHandler GetConnectionHandler(ISimComponent component)
        {
            // Returns null for components without a handler, including those whose handler
            // creation failed.
            if (!currentConnections.TryGetValue(component, out var handler))
                return null;

            return handler;
        }

        public void Initialize()
        {
            foreach (var component in application.World.Components)
            {
                var executor = component.GetKrlExecutor();
                if (executor != null && !currentConnections.ContainsKey(component))
                    AddNewOnlineConnection(component, executor);
            }

            // Raised even when the scan added nothing, on top of one event per handler added
            // during the scan.
            ConnectionsChanged?.Invoke(this, EventArgs.Empty);

            // Register for add/remove components to the world
            application.World.ComponentAdded += OnComponentAdded;
            application.World.ComponentRemoving += OnComponentRemoving;
        }

        public void Exit()
        {
            // Unsubscribing first stops world events from adding or removing handlers while they
            // are being disposed.
            application.World.ComponentAdded -= OnComponentAdded;
            application.World.ComponentRemoving -= OnComponentRemoving;

            // Only handlers that implement IDisposable are disposed, and ConnectionsChanged is not
            // raised on exit.
            foreach (var handler in currentConnections.Values.OfType<IDisposable>())
                handler.Dispose();

            currentConnections.Clear();
        }

        private void AddNewOnlineConnection(ISimComponent component, IKrlRobotExecutor krlExecutor)
        {
            try
            {
                // The handler constructor throws when the component has no KRL executor, and it
                // may start connecting at once.
                var connectionHandler = new OnlineConnectionHandler(component, connectorFactory, messageService);
                (krlExecutor as IKrlRobotExecutorInitializer).SetOnlineConnection(connectionHandler);

                // The component is registered only after its handler has been created and given to
                // the executor. Any failure leaves the map unchanged and is logged and shown to
                // the user instead.
                currentConnections.Add(component, connectionHandler);
                ConnectionsChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to initialize connection handler for {component.Name}.", e);
                messageService.AppendMessage($"Failed to initialize connection handler for {component.Name}. {e.Message}", MessageLevel.Error);
            }
        }

        private void OnComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            var krlExecutor = e.Component.GetKrlExecutor();
            if (krlExecutor != null && !currentConnections.ContainsKey(e.Component))
                AddNewOnlineConnection(e.Component, krlExecutor);
        }

        private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            // Components without a KRL executor or without a handler are ignored.
            if (e.Component.GetKrlExecutor() == null || !currentConnections.TryGetValue(e.Component, out var connectionHandler))
                return;

            // Removed from the map before disposal, so the handler is no longer listed while it
            // shuts down its connector.
            currentConnections.Remove(e.Component);
            (connectionHandler as IDisposable)?.Dispose();
            ConnectionsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
