using System;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface provides access to the port partner relationships.
    /// </summary>
    public interface IPortConnectionsSynchronizer : INotifyPortsConnectionChanged, IDisposable
    {
        /// <summary>
        /// Subscribes to all devices of the catalog.
        /// </summary>
        void SubscribeToDeviceCatalog();

        /// <summary>
        /// Unsubscribes from all devices of the catalog.
        /// </summary>
        void UnSubscribeFromDeviceCatalog();

        /// <summary>
        /// Initializes all connections from the port's partner configuration.
        /// </summary>
        void InitializePartnerConnections();
    }
}
