using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// A tool or base of $config.dat that belongs to a machine of another team controller.
    /// </summary>
    public class TeamFrame
    {
        /// <summary>The 1-based entry of TOOL_DATA or BASE_DATA; 0 until one is assigned.</summary>
        public int Index { get; set; }

        public string Name { get; set; }

        /// <summary>The frame's path in the cell, written as GEOMETRY.</summary>
        public string Id { get; set; }

        public INamedDomainObject Reference { get; set; }

        public IKinematicMachine Master { get; set; }

        public Frame Offset { get; set; }
    }
}
