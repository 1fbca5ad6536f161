namespace Landalia.Projector.ActionsCore
{
    /// <summary>
    /// Action that closes the solution held by the generation context.
    /// </summary>
    public interface ICloseSolutionAction : IGeneratorAction
    {
    }
}
