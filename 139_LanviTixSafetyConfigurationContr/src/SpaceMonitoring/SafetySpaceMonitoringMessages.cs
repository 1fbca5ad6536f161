namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
    /// <summary>
    /// The message to highlight a space in the space list.
    /// </summary>
    public class SpaceListHighlightMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SpaceListHighlightMessage"/>.
        /// </summary>
        public SpaceListHighlightMessage(uint spaceNumber, string controllerId, bool isHighlighted)
        {
            SpaceNumber = spaceNumber;
            ControllerId = controllerId;
            IsHighlighted = isHighlighted;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets whether the space should be highlighted.
        /// </summary>
        public bool IsHighlighted { get; }

        /// <summary>
        /// Gets the space number of the space to highlight.
        /// </summary>
        public uint SpaceNumber { get; }
    }

    /// <summary>
    /// The message to request a new space for the given controller.
    /// </summary>
    public class SpaceMonitoringAddNewSpaceMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SpaceMonitoringAddNewSpaceMessage"/>.
        /// </summary>
        /// <param name="controllerId">The id of the concerned controller.</param>
        public SpaceMonitoringAddNewSpaceMessage(string controllerId)
        {
            ControllerId = controllerId;
        }

        /// <summary>
        /// Gets the id of the controller to which the message belongs.
        /// </summary>
        public string ControllerId { get; }
    }
}
