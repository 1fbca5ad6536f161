using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using System;
using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// View model for the topology editor.
    /// </summary>
    public interface ITopologyEditorViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the state of the communication.
        /// </summary>
        /// <value>
        /// The state of the communication.
        /// </value>
        CommunicationState CommunicationState { get; }

        /// <summary>
        /// Gets the view model of all available configured devices.
        /// </summary>
        /// <value>
        /// The devices.
        /// </value>
        IDeviceViewModelsCatalog DevicesCatalog { get; }

        /// <summary>
        /// Gets synchronizer notifying about port connection changes.
        /// </summary>
        /// <value>
        /// The synchronizer.
        /// </value>
        IPortConnectionsSynchronizer OfflineConnectionsChangedNotifier { get; }

        /// <summary>
        /// Applies the changes from the topology into the device configurations.
        /// </summary>
        void ApplyChanges();
    }
}
