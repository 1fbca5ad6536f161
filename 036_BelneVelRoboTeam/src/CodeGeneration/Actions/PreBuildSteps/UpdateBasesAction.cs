using System.Linq;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Brings the bases of the team controllers' machines that move a local machine into the
    /// controller's base list: a gathered entry of the same frame keeps its index, a new frame gets
    /// index 0 (FrameGenerationAction gives it a free one).
    /// </summary>
    public class UpdateBasesAction : ICodeGenerationAction
    {
        private readonly FramesProvider framesProvider;
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly INameProvider<BelneVel.Atoms.INamedDomainObject> nameProvider;

        public UpdateBasesAction(FramesProvider framesProvider, IDomainObjectProvider domainObjectProvider, LinkedFrameNameProvider nameProvider)
        {
            this.framesProvider = framesProvider;
            this.domainObjectProvider = domainObjectProvider;
            this.nameProvider = nameProvider;
        }

        public void Execute(Controller controller)
        {
            foreach (var master in TeamMasters.Of(controller))
            {
                foreach (var frameReference in framesProvider.GetBases(master))
                {
                    TeamFrames.Update(controller.Bases, domainObjectProvider.GetId(frameReference), frameReference, master, nameProvider.GetName(frameReference, master), frameReference.GeometricFrame.Offset);
                }
            }
        }
    }
}
