/*
 * Immutable event data for a station rename: the device's system tag and its station name before
 * and after the change, carried as ITopologyNameOfStation objects rather than strings.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class StationNameChangedEventArgs : System.EventArgs
    {
        public StationNameChangedEventArgs(string systemTag,
                                           ITopologyNameOfStation newStationName,
                                           ITopologyNameOfStation oldStationName)
        {
            SystemTag = systemTag;
            NewStationName = newStationName;
            OldStationName = oldStationName;
        }

        public ITopologyNameOfStation NewStationName { get; }

        public ITopologyNameOfStation OldStationName { get; }

        public string SystemTag { get; }
    }
}
