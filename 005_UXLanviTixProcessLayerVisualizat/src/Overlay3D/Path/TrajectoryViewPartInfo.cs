using System.Collections.Generic;
using LanviTix.MotionSimulationInterface;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    /// <summary>
    /// It holds additional info about a path segment
    /// </summary>
    public class TrajectoryViewPartInfo : ITrajectoryViewPartInfo
    {
        /// <summary>
        /// Gets or sets the description of this object.
        /// </summary>
        /// <value>The name of this object.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the state execution of the planning service.
        /// </summary>
        /// <value>The error status.</value>
        public SimulationRunStatus ErrorStatus { get; set; }

        /// <summary>
        /// Gets or sets the messages that describe this path.
        /// </summary>
        /// <value>The original message.</value>
        public IEnumerable<string> Messages { get; set; }

        /// <summary>
        /// Gets or sets the statement scope.
        /// </summary>
        /// <value>The statement scope.</value>
        public IStatementScope StatementScope { get; set; }
    }
}
