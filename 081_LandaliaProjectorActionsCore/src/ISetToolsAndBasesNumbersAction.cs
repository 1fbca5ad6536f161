namespace Landalia.Projector.ActionsCore
{
    /// <summary>
    /// Numbers the tools and bases of the project.
    /// </summary>
    public interface ISetToolsAndBasesNumbersAction : IGeneratorAction
    {
    }
}
