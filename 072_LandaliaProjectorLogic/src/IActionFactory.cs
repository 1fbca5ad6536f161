/*
 * Contract for turning a cell model into an action tree.
 */
namespace Landalia.Projector.Logic
{
    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.Model;

    public interface IActionFactory
    {
        ITree<IGeneratorAction> CreateActionTree(Cell cellModel);
    }
}
