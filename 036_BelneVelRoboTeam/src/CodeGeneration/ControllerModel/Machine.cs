using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// A kinematic machine of a controller as the MACHINE_DEF entries of $config.dat describe it.
    /// </summary>
    public class Machine
    {
        public IKinematicMachine KinematicMachine { get; set; }

        /// <summary>The machine's path in the cell, written as GEOMETRY.</summary>
        public string Id { get; set; }

        public string Name { get; set; }

        public string MechType { get; set; }

        /// <summary>The measured root frame of the machine (zero when never measured).</summary>
        public Frame Root { get; set; }
    }
}
