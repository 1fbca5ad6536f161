using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Algorithms.Topology;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    /// <summary>
    /// Diagram wrapper of a position tracker component (a follower of the node it is linked to); all
    /// state and lookups come from the base constructor.
    /// </summary>
    public class PositionTracker : Device
    {
        public PositionTracker(IEnumerable<Northwoods.GoXam.Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, IEtherCatTopologyNode etherCatTopologyNode)
            : base(nodes, component, node, etherCatTopologyNode)
        {
        }
    }
}
