using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Information about a tool coordinate system (tool center point).
    /// </summary>
    public class ToolInformation
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the tool data.
        /// </summary>
        /// <value>
        /// The tool data.
        /// </value>
        public Frame ToolData { get; set; }

        /// <summary>
        /// Gets the load data.
        /// </summary>
        /// <value>
        /// The load data.
        /// </value>
        public LoadData LoadData { get; set; }
    }
}
