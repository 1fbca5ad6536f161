using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Container for all services of the topology editor.
    /// </summary>
    public interface ITopologyServices
    {
        /// <summary>
        /// Gets the network topology name validator.
        /// </summary>
        /// <value>
        /// The topology name validator.
        /// </value>
        ITopolgyNameValidator NameValidator { get; }

        /// <summary>
        /// Gets the port name transformer.
        /// </summary>
        /// <value>
        /// The port name transformer.
        /// </value>
        IPortNameTransformer PortNameTransformer { get; }

        /// <summary>
        /// Gets the validation tooltip service.
        /// </summary>
        /// <value>
        /// The validation tooltip service.
        /// </value>
        IValidationTooltipService ValidationTooltipService { get; }

        /// <summary>
        /// Gets the exceptional methods...currently used to create new objects
        /// </summary>
        /// <value>
        /// The element factory.
        /// </value>
        ITopologyElementFactory ElementFactory { get; }

        /// <summary>
        /// Gets the port factory.
        /// </summary>
        /// <value>
        /// The port factory.
        /// </value>
        ITopologyPortFactory PortFactory { get; }
    }
}
