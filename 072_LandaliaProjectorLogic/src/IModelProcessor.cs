/*
 * Contract for transforming a cell model into a resulting cell.
 */
namespace Landalia.Projector.Logic
{
    using Landalia.Projector.Model;

    public interface IModelProcessor
    {
        Cell Process(Cell cell);
    }
}
