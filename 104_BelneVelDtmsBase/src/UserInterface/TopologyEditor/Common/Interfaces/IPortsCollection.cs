using System.Collections.Generic;
using System.Collections.Specialized;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Read-only, observable list of the ports of a device.
    /// </summary>
    public interface IPortsCollection<out T> : IReadOnlyList<T>, INotifyCollectionChanged where T : IDevicePortViewModel
    {
    }
}
