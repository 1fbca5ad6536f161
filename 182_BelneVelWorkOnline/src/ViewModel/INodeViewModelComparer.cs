using System.Collections.Generic;

namespace BelneVel.WorkOnline.ViewModel
{
  /// <summary>
  /// Special comparer to sort nodes. It is used to compare nodes or to find the position 
  /// to insert something to sort the collection
  /// </summary>
  public interface INodeViewModelComparer : IComparer<NodeViewModel>
  {
    /// <summary>
    /// Returns the position to insert the specified node.
    /// <para>This is done for performance reasons. It takes a working list and searchs for position to insert.</para>
    /// </summary>
    /// <param name="node">This node determines the position.</param>
    /// <param name="workingList">This list is the place to insert.</param>
    int GetPosition(NodeViewModel node, IList<NodeViewModel> workingList);
  }

}
