using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
    /// <summary>
    /// Data that is read out of a IKinematicMachine or a IKinematicNode.
    /// </summary>
    public class Machine : Object
    {
        /// <summary>
        /// Gets or sets the mech type.
        /// </summary>
        public string MechType { get; set; }

        /// <summary>
        /// Gets or sets the root position.
        /// </summary>
        public Frame Root { get; set; }

        /// <summary>
        /// Gets or sets the (end-node) kinematic machine.
        /// </summary>
        public IKinematicMachine KinematicMachine { get; set; }

        /// <summary>
        /// Gets or sets the end node (only set if this machine is a end-node transformation).
        /// </summary>
        public IKinematicNode EndNode { get; set; }

        /// <summary>
        /// Indicates whether the kinematic machine represents a robot.
        /// </summary>
        public bool IsRobot { get; set; }
    }
}
