/*
 * Tag with an id and display text; Tag compares instances by Id.
 */
namespace LanviTix.CellDiagram.Interfaces
{
    public interface ITag
    {
        string DisplayText { get; }

        string Id { get; }
    }
}
