using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Represents a port view model of a device.
    /// </summary>
    public interface IDevicePortViewModel : IPortViewModel, INotifyPropertyChanged, IComparable<IDevicePortViewModel>
    {
        /// <summary>
        /// Gets or sets the offline partner port.
        /// </summary>
        IPortViewModel PartnerPortOffline { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this port is selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the (cached) full display name of the partner port offline (used by the UI).
        /// </summary>
        string PartnerPortOfflineFullName { get; set; }

        /// <summary>
        /// Gets the device that owns this port view model.
        /// </summary>
        IDeviceViewModelBase OwnerDevice { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IDevicePortViewModel"/> is valid for usage.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets a value indicating whether [partner port offline is out of sync].
        /// </summary>
        bool PartnerPortOfflineIsOutOfSync { get; }

        /// <summary>
        /// Gets or sets the partner port online.
        /// </summary>
        IDevicePortViewModel PartnerPortOnline { get; set; }

        /// <summary>
        /// Gets or sets the (cached) full display name of the partner port online (used by the UI).
        /// </summary>
        string PartnerPortOnlineFullName { get; set; }

        /// <summary>
        /// Gets a value indicating whether [partner port online is out of sync].
        /// </summary>
        bool PartnerPortOnlineIsOutOfSync { get; }

        /// <summary>
        /// Gets a value indicating whether the online info and offline info are different.
        /// </summary>
        bool OnlineInfoIsDifferent { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this port is marked as a result of a user selection in the GUI.
        /// </summary>
        bool IsMarked { get; set; }

        /// <summary>
        /// Gets the connectable ports.
        /// </summary>
        ObservableCollection<IDevicePortViewModel> ConnectablePorts { get; }
    }
}
