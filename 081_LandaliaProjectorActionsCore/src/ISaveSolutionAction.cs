namespace Landalia.Projector.ActionsCore
{
    /// <summary>
    /// Action that saves the solution held by the generation context.
    /// </summary>
    public interface ISaveSolutionAction : IGeneratorAction
    {
    }
}
