using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.Common;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools
{
    /// <summary>
    /// What the visual topology editor keeps of its drawing: the routes of the lines and the
    /// positions of the devices, with the version they were written in.
    /// </summary>
    public class TopologyUiInfo
    {
        public TopologyUiInfo(IEnumerable<ITopologyLine> topologyLines, IEnumerable<IAdditionalDeviceInfo> additionalDeviceInfos)
            : this(topologyLines, additionalDeviceInfos, new TopologyVersion())
        {
        }

        public TopologyUiInfo(IEnumerable<ITopologyLine> topologyLines, IEnumerable<IAdditionalDeviceInfo> additionalDeviceInfos, TopologyVersion topologyVersion)
        {
            this.TopologyLines = topologyLines?.ToList() ?? new List<ITopologyLine>();
            this.AdditionalDeviceInfos = additionalDeviceInfos?.ToList() ?? new List<IAdditionalDeviceInfo>();
            this.TopologyVersion = topologyVersion ?? new TopologyVersion();
        }

        /// <summary>
        /// The version the info was written in (files without one are version 1).
        /// </summary>
        public TopologyVersion TopologyVersion { get; }

        public List<ITopologyLine> TopologyLines { get; }

        public List<IAdditionalDeviceInfo> AdditionalDeviceInfos { get; }
    }
}
