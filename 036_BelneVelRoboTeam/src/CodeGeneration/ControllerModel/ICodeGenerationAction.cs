namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// One step of the RoboTeam code generation; all steps of one controller share one <see cref="Controller"/>.
    /// </summary>
    public interface ICodeGenerationAction
    {
        void Execute(Controller controller);
    }
}
