/*
 * A tree node with an Id, child nodes from GetChildren and a nullable IsChecked, so null is a
 * third state.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
  public interface IOnlineTreeItem
  {
    string Id { get; }
    bool? IsChecked { get; set; }

    IEnumerable<IOnlineTreeItem> GetChildren();
  }
}
