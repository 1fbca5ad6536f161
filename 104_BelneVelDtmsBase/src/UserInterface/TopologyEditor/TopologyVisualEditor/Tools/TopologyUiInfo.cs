using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.Common;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools
{
    /// <summary>
    /// What the visual topology editor keeps of its drawing: the routes of the lines and the
    /// positions of the devices.
    /// </summary>
    public class TopologyUiInfo
    {
        public TopologyUiInfo(IEnumerable<ITopologyLine> topologyLines, IEnumerable<IAdditionalDeviceInfo> additionalDeviceInfos)
        {
            this.TopologyLines = topologyLines?.ToList() ?? new List<ITopologyLine>();
            this.AdditionalDeviceInfos = additionalDeviceInfos?.ToList() ?? new List<IAdditionalDeviceInfo>();
        }

        public List<ITopologyLine> TopologyLines { get; }

        public List<IAdditionalDeviceInfo> AdditionalDeviceInfos { get; }
    }
}
