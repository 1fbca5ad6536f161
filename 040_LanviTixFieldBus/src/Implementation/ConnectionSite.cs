/*
 * Puts a simulation field-bus provider and a second, specified provider behind one interface, so
 * callers can query connections, nodes and connection managers from both at once. The queries are
 * lazy iterators. Simulation results come first, then the specified provider's results, and each
 * side is gated by a filter or by which provider claims the signal. The panel position given to
 * the constructor is fixed for the site and scopes the connection-manager lookups. Reset clears
 * both providers.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using TelveVo.Create3D;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Implementation
{
    public class ConnectionSite:IConnectionSite
    {
        public ISimFieldBusProvider SimFieldBusProvider { get; }

        private readonly IApplication application;
        private readonly PanelPositionType panelPositionType;

        /// <summary>
        /// Fetched from the provider on every access rather than cached.
        /// </summary>
        public ISimSignalManager SimSignalManager => SimFieldBusProvider.GetSimSignalManager();

        public ConnectionSite(IApplication application, ISimFieldBusProvider simFbProvider, IFieldBusProvider specifiedFieldBusProvider, PanelPositionType panelPositionType)
        {
            SpecifiedFieldBusProvider = specifiedFieldBusProvider;
            this.application = application;
            this.panelPositionType = panelPositionType;
            SimFieldBusProvider = simFbProvider;
        }

        /// <summary>
        /// Nothing is queried until the result is enumerated. With All, simulation connections come
        /// first, then specified ones. Sim or Specified yields only that half, and any other filter
        /// value yields nothing.
        /// </summary>
        public IEnumerable<IConnection> GetConnections(ISignal signal, ConnectionTypeFilter filter)
        {
            // get connections to simulation
            if (filter == ConnectionTypeFilter.All || filter == ConnectionTypeFilter.Sim)
            {
                // The base signals are materialized first. The input flag and index of each one,
                // together with the queried signal's map name, select the simulated signals wired
                // to it, and each match becomes a SimConnection.
                var krcBaseSignals = SpecifiedFieldBusProvider.GetSignalManager().GetKrcBaseSignals(signal).ToList();
                foreach (var simSignal in krcBaseSignals)
                {
                    foreach (var otherSignal in SimSignalManager.GetSignalConnection(simSignal.Input, simSignal.Index, signal.GetSignalMapName()))
                    {
                        yield return new SimConnection(simSignal.Input, simSignal.Index, otherSignal);
                    }
                }
            }

            // get other connections
            if (filter == ConnectionTypeFilter.All || filter == ConnectionTypeFilter.Specified)
            {
                foreach (var connection in SpecifiedFieldBusProvider.GetConnectionsManager().GetConnections(panelPositionType, signal))
                {
                    yield return connection;
                }
            }
        }

        /// <summary>
        /// Simulation nodes are always yielded, and each subtree's visibility is set before it is
        /// handed out. Nodes from the specified provider follow only for the WoV component filter.
        /// </summary>
        public IEnumerable<INode> GetNodes(string key, ComponentFilter componentFilter, IoFilter ioFilter)
        {
            var simNodeProvider = SimFieldBusProvider.GetNodeProvider(ioFilter);
            
            // The whole simulation node list is fetched before the first node is yielded.
            List<INode> nodeProvider = simNodeProvider.GetNodes().ToList();

            foreach (var simNode in nodeProvider)
            {
                SetVisibility(simNode);

                yield return simNode;
            }

            // get wov component nodes
            if (componentFilter == ComponentFilter.WoV)
            {
                var nodes = SpecifiedFieldBusProvider.GetNodeProvider(ioFilter).GetNodes();
                foreach (var node in nodes)
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// True when the simulation connection manager has at least one connection for this signal
        /// at the site's panel position.
        /// </summary>
        public bool IsSimulatedSignal(ISignal signal)
        {
            return SimFieldBusProvider.GetConnectionsManager().GetConnections(panelPositionType, signal).Any();
        }

        public void UpdateSimSignalManager(ISimSignalManager simSignalManager)
        {
            SimFieldBusProvider.SetSimSignalManager(simSignalManager);
        }

        public void Reset()
        {
            SimFieldBusProvider.Reset();
            SpecifiedFieldBusProvider.Reset();
        }

        /// <summary>
        /// Yields zero, one or both connection managers, simulation first, depending on which
        /// providers' signal managers claim the signal.
        /// </summary>
        public IEnumerable<IConnectionsManager> GetConnectionManagerFor(ISignal signal)
        {
            if (SimFieldBusProvider.GetSignalManager().IsMySignal(signal))
            {
                yield return SimFieldBusProvider.GetConnectionsManager();
            }

            if (SpecifiedFieldBusProvider.GetSignalManager().IsMySignal(signal))
            {
                yield return SpecifiedFieldBusProvider.GetConnectionsManager();
            }
        }

        public IFieldBusProvider SpecifiedFieldBusProvider { get; }

        #region helper methods
        
        /// <summary>
        /// The main node type and the timer-related simulation node types are hidden; every other
        /// node type is visible.
        /// </summary>
        private bool IsVisibleSimNode(INode simNode)
        {
            switch (simNode.BusNodeType)
            {
                case NodeType.MainSim:
                case NodeType.SetTimerSim:
                case NodeType.ResetTimerSim:
                case NodeType.TimerActiveSim:
                case NodeType.TimerFinishedSim:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Recurses depth-first so every descendant gets its own visibility; a hidden parent does
        /// not hide children whose own type is visible.
        /// </summary>
        private void SetVisibility(INode simNode)
        {
            simNode.IsVisible = IsVisibleSimNode(simNode);
            foreach (var node in simNode.Children)
            {
                SetVisibility(node);
            }
        }

        #endregion
    }
}
