/*
 * A field bus source of a given manager type: reports its name and availability, lists device
 * controllers as key/value pairs, and hands out its connections manager, signal manager and an
 * IoFilter-based node provider; Initialize takes the controller and component filter.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Infrastructure;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IFieldBusProvider
    {
        string GetName { get; }

        bool IsAvailable { get; }

        ConnectionManagerType ManagerType { get; }

        IConnectionsManager GetConnectionsManager();

        IEnumerable<KeyValuePair<string, string>> GetDeviceControllers();

        INodeProvider GetNodeProvider(IoFilter ioFilter);

        ISignalManager GetSignalManager();

        void Initialize(IControllerViewModel controllerViewModel, ComponentFilter componentFilter);

        void Reset();
    }
}
