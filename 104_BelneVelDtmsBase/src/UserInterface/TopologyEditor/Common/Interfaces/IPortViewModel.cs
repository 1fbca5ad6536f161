using System;
using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Name is the port alone; FullName adds the owning device's station name.
    /// </summary>
    public interface IPortViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets the port identification of this port.
        /// </summary>
        IPortIdentification PortIdentification { get; }

        /// <summary>
        /// Gets the display name of the port (for UI development)
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the display name of the port with device station name (for UI development)
        /// </summary>
        string FullName { get; }
    }
}
