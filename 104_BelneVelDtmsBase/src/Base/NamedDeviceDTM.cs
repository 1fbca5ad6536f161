using JetBrains.Annotations;

using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using System;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Abstract device DTM class which can be named.
    /// </summary>
    public abstract class NamedDeviceDtm
        : DtmBase
        , INamedDeviceDtm
    {
        /// <summary>
        /// Occurs after the name of the station has been changed.
        /// </summary>
        public event EventHandler<StationNameChangedEventArgs> StationNameChanged;

        /// <summary>
        /// Gets or sets the name of the station.
        /// </summary>
        /// <value>
        /// The name of the station.
        /// </value>
        public virtual String DisplayStationName { get; set; }

        /// <summary>
        /// Gets or sets the hardware name (and address) of the station.
        /// </summary>
        /// <value>
        /// The hardware name and address.
        /// </value>
        public virtual ITopologyNameOfStation NameOfStation { get; set; }

        /// <summary>
        /// Fires the station name changed event.
        /// </summary>
        /// <param name="newStationName">The new station name.</param>
        /// <param name="oldStationName">The old station name.</param>
        protected void FireStationNameChanged(ITopologyNameOfStation newStationName, ITopologyNameOfStation oldStationName)
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot cause
            // a null reference.
            var stationNameChanged = this.StationNameChanged;
            if (stationNameChanged != null)
            {
                // The event arguments carry SystemTag together with both names so handlers can
                // tell which station changed.
                stationNameChanged(this, new StationNameChangedEventArgs(SystemTag, newStationName, oldStationName));
            }
        }
    }
}
