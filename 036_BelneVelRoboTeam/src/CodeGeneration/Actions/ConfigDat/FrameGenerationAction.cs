using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Writes the team bases into BASE_DATA/BASE_NAME/BASE_TYPE of $config.dat, and the team tools
    /// into the TOOL_ tables when tool generation is on.
    /// </summary>
    public class FrameGenerationAction : ICodeGenerationAction
    {
        private readonly VariableProvider configDat;
        private readonly bool toolGenerationEnabled;

        public FrameGenerationAction(VariableProvider configDat, bool toolGenerationEnabled)
        {
            this.configDat = configDat;
            this.toolGenerationEnabled = toolGenerationEnabled;
        }

        public void Execute(Controller controller)
        {
            var bases = FrameTable.Bases(configDat);
            if (bases.Exists)
            {
                bases.Write(controller.Bases);
            }
            var tools = FrameTable.Tools(configDat);
            if (toolGenerationEnabled && tools.Exists)
            {
                tools.Write(controller.Tools);
            }
        }
    }
}
