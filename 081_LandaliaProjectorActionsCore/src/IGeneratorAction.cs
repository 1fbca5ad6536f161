/*
 * Defines the one method each generator action implements: Execute, given a generation context.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface IGeneratorAction
    {
        void Execute(IGenerationContext context);
    }
}
