/*
 * Exposes an observable list of port view models as read-only. Changes to the wrapped list show
 * through with notifications, but callers can't modify the list.
 */
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class PortsCollection<T> : ReadOnlyObservableCollection<T>, IPortsCollection<T> where T : IDevicePortViewModel
    {
         public PortsCollection([NotNull] ObservableCollection<T> list) : base(list)
        {
        }

    }
}
