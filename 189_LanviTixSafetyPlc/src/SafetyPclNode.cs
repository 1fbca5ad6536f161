using LanviTix.CellDiagram.Implementation;
using LanviTix.SafetyPlc.Properties;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Node class that holds a connection to some SafetyPlc for the CellDiagram.
    /// </summary>
    public sealed class SafetyPclNode : NodeBase, ISafetyPlcNode
    {
        /// <summary>
        /// The plc's component becomes the visual object, so selecting the node in the diagram
        /// refers to that component.
        /// </summary>
        public SafetyPclNode(ISafetyPlc safetySafetyPlc)
        {
            SafetyPlc = safetySafetyPlc;
            VisualObject = safetySafetyPlc.SimComponent;
        }

        public ISafetyPlc SafetyPlc { get; }

        /// <inheritdoc/>
        public override string Name => Resources.SafetyPlc;

        /// <inheritdoc/>
        public override uint Order => 6001;
    }
}
