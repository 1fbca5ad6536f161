using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using System;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Node in the tree, represeting about StationDtm
    /// </summary>
    public interface INamedDeviceDtm : IDtmBase, IControllerData
    {
        event EventHandler<StationNameChangedEventArgs> StationNameChanged;

        /// <summary>
        /// gets the StationName for the device that will be displayed in the topologyEditor
        /// </summary>
        string DisplayStationName { get; }
        /// <summary>
        /// Settable, while DisplayStationName is read-only and is the text shown in the topology
        /// editor.
        /// </summary>
        ITopologyNameOfStation NameOfStation { get; set; }
    }
}
