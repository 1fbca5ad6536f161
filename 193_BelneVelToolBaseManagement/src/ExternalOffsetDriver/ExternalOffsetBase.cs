using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{
    /// <summary>
    /// Model representing the connection between an external offset driver and a base
    /// </summary>
    public class ExternalOffsetBase
    {
        /// <summary>
        /// Gets or sets the connected offset.
        /// </summary>
        /// <value>The offset.</value>
        public double Offset
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the base number.
        /// </summary>
        /// <value>The base number.</value>
        public int Index
        {
            get;
            set;
        }
    }
}
