using BelneVel.Atoms.Kinematic;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Information about a base coordinate system.
    /// </summary>
    public class BaseInformation
    {
        /// <summary>
        ///     Gets the id of the base.
        /// </summary>
        /// <value> The id. </value>
        public int Id { get; set; }

        /// <summary>
        ///     Gets the name of the base.
        /// </summary>
        /// <value> The name of the base. </value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the data frame of the base.
        /// </summary>
        /// <value> The base frame. </value>
        public Frame BaseData { get; set; }
    }
}
