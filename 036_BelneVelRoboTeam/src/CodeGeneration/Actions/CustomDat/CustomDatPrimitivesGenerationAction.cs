using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.CustomDat
{
    /// <summary>
    /// Sets the single values of $custom.dat the team gives: whether work spaces are restored.
    /// </summary>
    public class CustomDatPrimitivesGenerationAction : ICodeGenerationAction
    {
        private readonly IVariableProvider customDat;

        public CustomDatPrimitivesGenerationAction(IVariableProvider customDat)
        {
            this.customDat = customDat;
        }

        public void Execute(Controller controller)
        {
            customDat.SetPrimitive("$WS_RESTORE", controller.TeamConfiguration.WorkspaceRestore);
        }
    }
}
