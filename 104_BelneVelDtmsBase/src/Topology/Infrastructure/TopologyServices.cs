using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.Topology.Infrastructure
{
    /// <summary>
    /// The services of one bus's topology editor (name validation, port names, tooltips, element and port
    /// factories); each bus sets its own in its constructor.
    /// </summary>
    public class TopologyServices : ITopologyServices
    {
        /// <inheritdoc />
        public ITopolgyNameValidator NameValidator { get; protected set; }

        /// <inheritdoc />
        public IPortNameTransformer PortNameTransformer { get; protected set; }

        /// <inheritdoc />
        public IValidationTooltipService ValidationTooltipService { get; protected set; }

        /// <inheritdoc />
        public ITopologyElementFactory ElementFactory { get; protected set; }

        /// <inheritdoc />
        public ITopologyPortFactory PortFactory { get; protected set; }
    }
}
