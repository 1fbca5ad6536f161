using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Takes the BASE entries $config.dat already holds for machines of other team controllers
    /// (COOP_KRC_INDEX above 0), so that they keep their index.
    /// </summary>
    public class GatherBasesAction : ICodeGenerationAction
    {
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly VariableProvider configDat;

        public GatherBasesAction(IDomainObjectProvider domainObjectProvider, VariableProvider configDat)
        {
            this.domainObjectProvider = domainObjectProvider;
            this.configDat = configDat;
        }

        public void Execute(Controller controller)
        {
            ConfigDatFrames.Gather(configDat, domainObjectProvider, "BASE_DATA", "BASE_NAME", "BASE_TYPE", "MACHINE_FRAME_DAT", "BASE", controller.Bases);
        }
    }
}
