using System.Collections.Generic;
using System.Net;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Every member is settable, so the collections may be replaced, not only edited.
    /// </summary>
    public interface IDeviceResponseData
    {
        /// <summary>
        /// Gets or sets the list of occured alarms.
        /// </summary>
        /// <value>
        /// The alarms.
        /// </value>
        ICollection<ITopologyAlarm> Alarms { get; set; }

        /// <summary>
        /// Gets or sets the list of offline ports.
        /// </summary>
        /// <value>
        /// The ports.
        /// </value>
        ICollection<ITopologyPort> Ports { get; set; }

        /// <summary>
        /// Gets or sets the IP-address of the device.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        IPAddress Ip { get; set; }
    }
}
