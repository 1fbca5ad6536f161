/*
 * Routes connection work between a left and a right panel, each backed by an IConnectionSite that
 * UpdateProvider stores. Each site hands back the connections managers responsible for the first
 * signal of a list. Every query or command is forwarded to those managers: checks and connects try
 * the left site and then the right, deletion goes to both sides, and signal-provider lookup takes
 * the first hit. Connection listing instead uses two managers per call: the left site's specified
 * field-bus manager and the chosen panel's sim manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Implementation.Extension;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Implementation
{
    [Export(typeof(IMainConnectionManager))]
    public class MainConnectionManager : IMainConnectionManager, IConnectionsManager
    {
        private readonly IApplication application;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Null until UpdateProvider sets them. Every method reaches them through ?., so a side
        /// that is not set is skipped.
        /// </summary>
        private IConnectionSite providerLeft;
        private IConnectionSite providerRight;

        [ImportingConstructor]
        public MainConnectionManager([Import] IApplication application, [Import] IEventAggregator eventAggregator)
        {
            this.application = application;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// True when either side's managers accept the pair, and only after both components pass
        /// IsValid. Managers are picked by the first signal of each list alone, so an empty list
        /// passes a null signal to the site; left managers are asked before right ones, and Any
        /// stops at the first that accepts.
        /// </summary>
        public bool CanConnect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            if (!simComponentLeft.IsValid() || !simComponentRight.IsValid())
            {
                return false;
            }

            var connectionManagerLeft = providerLeft?.GetConnectionManagerFor(signalsLeft.FirstOrDefault());
            var connectionManagerRight = providerRight?.GetConnectionManagerFor(signalsRight.FirstOrDefault());

            return (connectionManagerLeft != null && connectionManagerLeft.Any(x => x.CanConnect(signalsLeft, signalsRight, simComponentLeft, simComponentRight)))
                || (connectionManagerRight != null && connectionManagerRight.Any(x => x.CanConnect(signalsLeft, signalsRight, simComponentLeft, simComponentRight)));
        }

        /// <summary>
        /// The same left-then-right check as CanConnect, asking each manager's
        /// CanConnectTechPacketAndFdtSignals.
        /// </summary>
        public bool CanConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            if (!simComponentLeft.IsValid() || !simComponentRight.IsValid())
            {
                return false;
            }

            var connectionManagerLeft = providerLeft?.GetConnectionManagerFor(signalsLeft.FirstOrDefault());
            var connectionManagerRight = providerRight?.GetConnectionManagerFor(signalsRight.FirstOrDefault());

            return (connectionManagerLeft != null && connectionManagerLeft.Any(x => x.CanConnectTechPacketAndFdtSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight)))
                || (connectionManagerRight != null && connectionManagerRight.Any(x => x.CanConnectTechPacketAndFdtSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight)));
        }

        /// <summary>
        /// The same left-then-right check as CanConnect, asking each manager's
        /// CanConnectTechPacketAndKrcSignals.
        /// </summary>
        public bool CanConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            if (!simComponentLeft.IsValid() || !simComponentRight.IsValid())
            {
                return false;
            }

            var connectionManagerLeft = providerLeft?.GetConnectionManagerFor(signalsLeft.FirstOrDefault());
            var connectionManagerRight = providerRight?.GetConnectionManagerFor(signalsRight.FirstOrDefault());

            return (connectionManagerLeft != null && connectionManagerLeft.Any(x => x.CanConnectTechPacketAndKrcSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight)))
                || (connectionManagerRight != null && connectionManagerRight.Any(x => x.CanConnectTechPacketAndKrcSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight)));
        }

        /// <summary>
        /// Passes ConnectSite the manager test and the manager action as lambdas, so side selection
        /// is shared with the two tech-packet variants.
        /// </summary>
        public void Connect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            this.ConnectSite(signalsLeft, signalsRight, x => x.CanConnect(signalsLeft, signalsRight, simComponentLeft, simComponentRight), x => x.Connect(signalsLeft, signalsRight, simComponentLeft, simComponentRight));
        }

        public void ConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            this.ConnectSite(signalsLeft, signalsRight, x => x.CanConnectTechPacketAndFdtSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight), x => x.ConnectTechPacketAndFdtSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight));
        }

        public void ConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            this.ConnectSite(signalsLeft, signalsRight, x => x.CanConnectTechPacketAndKrcSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight), x => x.ConnectTechPacketAndKrcSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight));
        }

        /// <summary>
        /// If neither side's managers accept, the method returns without connecting anything and
        /// without reporting it.
        /// </summary>
        private void ConnectSite(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, Func<IConnectionsManager, bool> accepts, Action<IConnectionsManager> connect)
        {
            // The left panel's managers perform the connect when they accept the pair; otherwise
            // the right panel's managers, chosen by the first right signal, are used.
            foreach (var (provider, signal) in new[] { (this.providerLeft, signalsLeft.FirstOrDefault()), (this.providerRight, signalsRight.FirstOrDefault()) })
            {
                // ToList materializes the managers once, so the Any test and the ForEach call see
                // the same instances; a null site or a null manager list moves on to the next
                // side.
                var signalProvider = provider?.GetConnectionManagerFor(signal)?.ToList();
                // All managers for the signal are called once any one of them accepts; the ones
                // that did not accept still receive the call.
                if (signalProvider != null && signalProvider.Any(accepts))
                {
                    signalProvider.ForEach(connect);
                    return;
                }
            }
        }

        /// <summary>
        /// Each side picks its managers from the first connection only, the left by its SignalA and
        /// the right by its SignalB. Every manager found on both sides receives the whole list,
        /// with no accept test.
        /// </summary>
        public void DeleteConnections(IEnumerable<IConnection> connections)
        {
            // Materialized so a lazy input is enumerated only once.
            var connectionsList = connections.ToList();

            // An empty input makes no manager calls at all.
            if (!connectionsList.Any())
            {
                return;
            }

            var firstConnection = connectionsList.FirstOrDefault();

            this.providerLeft?.GetConnectionManagerFor(firstConnection?.SignalA)?.ForEach(x => x.DeleteConnections(connectionsList));
            this.providerRight?.GetConnectionManagerFor(firstConnection?.SignalB)?.ForEach(x => x.DeleteConnections(connectionsList));
        }

        /// <summary>
        /// Lazy iterator: the sites are not read until the result is enumerated, so an
        /// UpdateProvider made in between changes what an earlier call yields. Connections from the
        /// specified manager come first, then those from the given panel's sim manager; null
        /// managers are skipped.
        /// </summary>
        public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, ISignal signal)
        {
            var multiConnectionManager = this.GetAllSelectedConnectionManager(panelPositionType);

            if (multiConnectionManager != null)
            {
                foreach (var connectionManager in multiConnectionManager.Where(x=>x!=null))
                {
                    foreach (var connection in connectionManager.GetConnections(panelPositionType, signal))
                    {
                        yield return connection;
                    }
                }
            }

        }

        /// <summary>
        /// Eager counterpart for nodes, collected at call time. It returns an empty list unless the
        /// node is an ISignalProvider; otherwise it returns the specified manager's connections
        /// followed by the sim manager's.
        /// </summary>
        public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, INode node)
        {
            var result = new List<IConnection>();

            var multiConnectionManager = this.GetAllSelectedConnectionManager(panelPositionType);

            if (node is ISignalProvider && multiConnectionManager != null)
            {
                foreach (var connectionManager in multiConnectionManager.Where(x => x != null))
                {
                    result.AddRange(connectionManager.GetConnections(panelPositionType, node));
                }
            }

            return result;
        }

        /// <summary>
        /// The left side wins: the right site is searched only if no left manager returns a
        /// provider. Null means neither side yields one.
        /// </summary>
        public ISignalProvider GetSignalProvider(ISignal signal)
        {
            if (TryGetSignalProviderSite(this.providerLeft, signal, out var leftSignalProvider))
            {
                return leftSignalProvider;
            }

            if (TryGetSignalProviderSite(this.providerRight, signal, out var rightSignalProvider))
            {
                return rightSignalProvider;
            }

            return null;
        }

        /// <summary>
        /// Each manager the site returns for the signal is asked in turn, and the first non-null
        /// provider ends the search; the out value is null whenever false is returned.
        /// </summary>
        private bool TryGetSignalProviderSite(IConnectionSite connectionSite, ISignal signal, out ISignalProvider signalProvider)
        {
            signalProvider = null;
            var connectionsManager = connectionSite?.GetConnectionManagerFor(signal);

            if (connectionsManager != null)
            {
                foreach (var connectionManager in connectionsManager)
                {
                    signalProvider = connectionManager.GetSignalProvider(signal);
                    if (signalProvider != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IConnectionSite ProviderLeft
        {
            get => this.providerLeft;
            private set => this.providerLeft = value;
        }

        public IConnectionSite ProviderRight
        {
            get => this.providerRight;
            private set => this.providerRight = value;
        }

        /// <summary>
        /// Stores or replaces one panel's site; null clears that side, and any other panel position
        /// is ignored.
        /// </summary>
        public void UpdateProvider(PanelPositionType panelPositionType, IConnectionSite connectionSite)
        {
            switch (panelPositionType)
            {
                case PanelPositionType.LeftPanel:
                    this.ProviderLeft = connectionSite;
                    break;
                case PanelPositionType.RightPanel:
                    this.ProviderRight = connectionSite;
                    break;
            }
        }

        /// <summary>
        /// Always reads the left site, whatever panel is asked for, so listings for the right panel
        /// still include the left site's specified manager.
        /// </summary>
        private IConnectionsManager GetSpecifiedSelectedConnectionsManager()
        {
            return this.providerLeft?.SpecifiedFieldBusProvider.GetConnectionsManager();
        }

        /// <summary>
        /// Any position other than left or right gives null.
        /// </summary>
        private IConnectionsManager GetSimSelectedConnectionsManager(PanelPositionType panelPositionType)
        {
            switch (panelPositionType)
            {
                case PanelPositionType.LeftPanel:
                    return this.providerLeft?.SimFieldBusProvider.GetConnectionsManager();
                case PanelPositionType.RightPanel:
                    return this.providerRight?.SimFieldBusProvider.GetConnectionsManager();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Yields exactly two entries, the specified manager then the sim manager, and either may
        /// be null, which is why callers filter.
        /// </summary>
        private IEnumerable<IConnectionsManager> GetAllSelectedConnectionManager(PanelPositionType panelPositionType)
        {
            yield return this.GetSpecifiedSelectedConnectionsManager();
            yield return this.GetSimSelectedConnectionsManager(panelPositionType);
        }
    }
}
