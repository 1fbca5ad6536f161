using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
  /// <summary>
  /// Tree of online cells and controllers with checkable items. The generic getters return only
  /// items of the requested type.
  /// </summary>
  public interface IOnlineCellTree
  {
    event System.EventHandler<CheckedChangedEventArgs> CheckedItemsChanged;
    bool CanRefresh();
    void CheckItem(string itemToCheck);
    IEnumerable<T> GetCheckedItems<T>() where T : class, IOnlineTreeItem;
    T GetSelectedItem<T>() where T : class, IOnlineTreeItem;

    /// <summary>
    ///   refreshes the tree, can be called to reload the information
    /// </summary>
    void Refresh();
  }
}
