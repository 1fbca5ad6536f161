using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// The machines of the other team controllers that are motion masters of a local machine.
    /// </summary>
    internal static class TeamMasters
    {
        internal static IEnumerable<IKinematicMachine> Of(Controller controller)
        {
            var teamMachines = controller.TeamConfiguration.TeamControllers.SelectMany(team => team.Machines).Select(machine => machine.KinematicMachine).ToList();
            return controller.Machines.SelectMany(local => local.KinematicMachine.MotionMasters).Where(teamMachines.Contains).Distinct().ToList();
        }
    }

    /// <summary>
    /// Adds a frame to a tool or base list, or updates the entry gathered for the same frame.
    /// </summary>
    internal static class TeamFrames
    {
        internal static void Update(IList<TeamFrame> frames, string id, INamedDomainObject reference, IKinematicMachine master, string name, Frame offset)
        {
            var frame = frames.FirstOrDefault(entry => entry.Id == id);
            if (frame == null)
            {
                frame = new TeamFrame { Id = id };
                frames.Add(frame);
            }
            frame.Reference = reference;
            frame.Master = master;
            frame.Name = name;
            frame.Offset = offset;
        }
    }
}
