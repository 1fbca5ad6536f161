using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Takes the tool entries $config.dat already holds for machines of other team controllers,
    /// so that they keep their index.
    /// </summary>
    public class GatherToolsAction : ICodeGenerationAction
    {
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly VariableProvider configDat;

        public GatherToolsAction(IDomainObjectProvider domainObjectProvider, VariableProvider configDat)
        {
            this.domainObjectProvider = domainObjectProvider;
            this.configDat = configDat;
        }

        public void Execute(Controller controller)
        {
            ConfigDatFrames.Gather(configDat, domainObjectProvider, "TOOL_DATA", "TOOL_NAME", "TOOL_TYPE", "MACHINE_TOOL_DAT", "BASE", controller.Tools);
        }
    }
}
