using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
    /// <summary>
    /// The message, that a joint has been moved.
    /// </summary>
    public class AxisMovedMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AxisMovedMessage"/>.
        /// </summary>
        public AxisMovedMessage(IJoint joint)
        {
            Joint = joint;
        }

        /// <summary>
        /// Gets the moved joint.
        /// </summary>
        public IJoint Joint { get; }
    }
}
