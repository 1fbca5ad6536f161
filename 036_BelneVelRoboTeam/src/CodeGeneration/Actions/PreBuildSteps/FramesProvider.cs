using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// The frames a machine carries on its default end node: the bases (frame references) and the
    /// tools (TCP references) of its geometric states.
    /// </summary>
    public class FramesProvider
    {
        public IEnumerable<IFrameReference> GetBases(IKinematicMachine machine)
        {
            var endNode = machine.GetDefaultEndnode();
            return endNode == null ? Enumerable.Empty<IFrameReference>() : endNode.GeometricStates.SelectMany(state => state.FrameReferences).ToList();
        }

        public IEnumerable<ITcpReference> GetTools(IKinematicMachine machine)
        {
            var endNode = machine.GetDefaultEndnode();
            return endNode == null ? Enumerable.Empty<ITcpReference>() : endNode.GeometricStates.SelectMany(state => state.TcpReferences).ToList();
        }
    }
}
