/*
 * For each team machine that is a motion master of a local machine, reads the TCP references on
 * its default end node and adds or updates one entry in controller.Tools, matched by the
 * reference's id. An existing entry keeps its Index because Update overwrites only the reference,
 * master, name and offset; a new entry starts with Index 0.
 */
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Brings the tools of the team controllers' machines that move a local machine into the
    /// controller's tool list, like <see cref="UpdateBasesAction"/> does for bases.
    /// </summary>
    public class UpdateToolsAction : ICodeGenerationAction
    {
        private readonly FramesProvider framesProvider;
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly INameProvider<BelneVel.Atoms.INamedDomainObject> nameProvider;

        public UpdateToolsAction(FramesProvider framesProvider, IDomainObjectProvider domainObjectProvider, LinkedFrameNameProvider nameProvider)
        {
            this.framesProvider = framesProvider;
            this.domainObjectProvider = domainObjectProvider;
            this.nameProvider = nameProvider;
        }

        public void Execute(Controller controller)
        {
            // TeamMasters.Of already drops duplicate masters, so each master's tools are visited
            // once.
            foreach (var master in TeamMasters.Of(controller))
            {
                foreach (var tcpReference in framesProvider.GetTools(master))
                {
                    // The master is passed to the name provider as an extra parameter, and the
                    // offset stored is the TCP's own offset.
                    TeamFrames.Update(controller.Tools, domainObjectProvider.GetId(tcpReference), tcpReference, master, nameProvider.GetName(tcpReference, master), tcpReference.Tcp.Offset);
                }
            }
        }
    }
}
