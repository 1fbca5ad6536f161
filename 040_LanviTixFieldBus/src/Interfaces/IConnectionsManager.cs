/*
 * Connects signals from a left set to a right set, each with its sim component. Each Connect
 * method has a CanConnect counterpart with the same parameters, including variants for tech packet
 * signals against Fdt or Krc signals. Connections can be listed for a signal or node on a given
 * panel side and deleted, and a signal's provider looked up.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IConnectionsManager
    {
        bool CanConnect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft,
            ISimComponent simComponentRight);

        bool CanConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft, ISimComponent simComponentRight);

        bool CanConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft, ISimComponent simComponentRight);

        void Connect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft,
            ISimComponent simComponentRight);

        void ConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft, ISimComponent simComponentRight);

        void ConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft, ISimComponent simComponentRight);

        void DeleteConnections(IEnumerable<IConnection> connections);

        IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, ISignal signal);
        IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, INode node);

        ISignalProvider GetSignalProvider(ISignal signal);
    }
}
