using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes
{
  /// <summary>
  /// Interface which should be used by <see cref="ILandaliaTreeBaseNode"/> to define the data which should be dragged.
  /// </summary>
  internal interface ISupportCustomDrag
  {
    /// <summary>
    /// Gets the data object which should be dragged.
    /// </summary>
    /// <returns> The data object which should be dragged. </returns>
    IDataObject GetDragData();
  }
}
