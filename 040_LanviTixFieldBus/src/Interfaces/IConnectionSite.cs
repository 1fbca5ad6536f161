/*
 * One side of a connection view, as held by IMainConnectionManager: gives the sim and specified
 * field bus providers and sim signal manager, looks up managers, connections and nodes for a
 * signal or key, and can be reset or given a new sim signal manager.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IConnectionSite
    {
        ISimFieldBusProvider SimFieldBusProvider { get; }
        ISimSignalManager SimSignalManager { get; }
        IFieldBusProvider SpecifiedFieldBusProvider { get; }

        IEnumerable<IConnectionsManager> GetConnectionManagerFor(ISignal signal);

        IEnumerable<IConnection> GetConnections(ISignal signal, ConnectionTypeFilter filter);

        IEnumerable<INode> GetNodes(string key, ComponentFilter componentFilter, IoFilter ioFilter);

        bool IsSimulatedSignal(ISignal signal);

        void Reset();

        void UpdateSimSignalManager(ISimSignalManager simSignalManager);
    }
}
