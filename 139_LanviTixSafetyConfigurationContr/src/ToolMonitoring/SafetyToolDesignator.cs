using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.Contracts.ToolMonitoring
{
    /// <summary>
    /// The safety tool designator.
    /// </summary>
    public readonly struct SafetyToolDesignator : ISafetyToolDesignator
    {
        /// <summary>
        /// Gets the controller id
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        /// Gets the tool number.
        /// </summary>
        public uint ToolNumber { get; }

        /// <summary>
        /// Creates a new tool designator.
        /// </summary>
        public SafetyToolDesignator(uint toolNumber, string controllerId)
        {
            // As a readonly struct, a default instance has tool number 0 and a null controller id.
            ToolNumber = toolNumber;
            ControllerId = controllerId;
        }
    }
}
