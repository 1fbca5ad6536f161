namespace Landalia.Projector.ActionsCore
{
    /// <summary>
    /// Generates the robot program code of the project.
    /// </summary>
    public interface ICodeGenerationAction : IGeneratorAction
    {
    }
}
