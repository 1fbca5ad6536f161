using System.Collections.ObjectModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// A port view model that can connected by more than one other devices via fsites.
    /// </summary>
    public interface IAlternatingPortViewModel : IPortViewModel
    {
        /// <summary>
        /// Gets all devices that are connected to the one that is aggregated.
        /// </summary>
        /// <value>
        /// The connected device ports.
        /// </value>
        ObservableCollection<IDevicePortViewModel> ConnectedDevicePorts { get; }
    }
}
