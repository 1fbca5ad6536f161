namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
    /// <summary>
    /// The message to highlight a tool in the tool list.
    /// </summary>
    public class ToolListHighlightMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolListHighlightMessage"/>.
        /// </summary>
        public ToolListHighlightMessage(uint toolNumber, string controllerId, bool isHighlighted)
        {
            ToolNumber = toolNumber;
            ControllerId = controllerId;
            IsHighlighted = isHighlighted;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets whether the tool should be highlighted.
        /// </summary>
        public bool IsHighlighted { get; }

        /// <summary>
        /// Gets the tool number of the tool to highlight.
        /// </summary>
        public uint ToolNumber { get; }
    }

    /// <summary>
    /// The message to request a new tool for the given controller.
    /// </summary>
    public class ToolMonitoringAddNewToolMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolMonitoringAddNewToolMessage"/>.
        /// </summary>
        /// <param name="controllerId">The id of the concerned controller.</param>
        public ToolMonitoringAddNewToolMessage(string controllerId)
        {
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }
    }

    /// <summary>
    /// The message that a 3D tool sphere was deleted; its pool number is an int, unlike the uint
    /// ids used elsewhere.
    /// </summary>
    public class ToolSphere3DDeletedMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolSphere3DDeletedMessage"/>.
        /// </summary>
        public ToolSphere3DDeletedMessage(int spherePoolNumber, string controllerId)
        {
            SpherePoolNumber = spherePoolNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the concerned controller.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the pool number of the deleted sphere.
        /// </summary>
        public int SpherePoolNumber { get; }
    }

    /// <summary>
    /// The message to highlight a sphere in the sphere list.
    /// </summary>
    public class ToolSphereListHighlightMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolSphereListHighlightMessage"/>.
        /// </summary>
        public ToolSphereListHighlightMessage(uint spherePoolNumber, string controllerId, bool isHighlighted)
        {
            SpherePoolNumber = spherePoolNumber;
            ControllerId = controllerId;
            IsHighlighted = isHighlighted;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets whether the sphere should be highlighted.
        /// </summary>
        public bool IsHighlighted { get; }

        /// <summary>
        /// Gets the ID of the sphere to highlight.
        /// </summary>
        public uint SpherePoolNumber { get; }
    }

    /// <summary>
    /// The message to select a sphere in the sphere list.
    /// </summary>
    public class ToolSphereListSelectionMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolSphereListSelectionMessage"/>.
        /// </summary>
        public ToolSphereListSelectionMessage(uint sphereId, string controllerId)
        {
            SphereId = sphereId;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the id of the sphere that should be selected.
        /// </summary>
        public uint SphereId { get; }
    }

    /// <summary>
    /// The message to select a tool in the tool tcp view.
    /// </summary>
    public class ToolTcpViewSelectionMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ToolTcpViewSelectionMessage"/>.
        /// </summary>
        public ToolTcpViewSelectionMessage(uint toolNumber, string controllerId)
        {
            ToolNumber = toolNumber;
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the tool number of the tool to select.
        /// </summary>
        public uint ToolNumber { get; }
    }
}
