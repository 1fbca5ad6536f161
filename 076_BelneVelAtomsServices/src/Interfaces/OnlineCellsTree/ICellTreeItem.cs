/*
 * An online tree item that adds a Name and a Description.
 */
namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
  public interface ICellTreeItem : IOnlineTreeItem
  {
    string Name { get; }
    string Description { get; }
  }
}
