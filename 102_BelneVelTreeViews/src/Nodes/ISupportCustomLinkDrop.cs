using System.Windows.Forms;
using Syritia.ObjectStoreUI.StructureProvider;

namespace BelneVel.TreeViews.Nodes
{
  /// <summary>
  /// Defines the abilities to handle data drop operations on <see cref="ILandaliaTreeBaseNode"/>.
  /// </summary>
  public interface ISupportCustomLinkDrop
  {
    /// <summary>
    /// Checks if the drop operation is possible by the specific <see cref="IDataObject"/> and the <see cref="InsertMode"/>.
    /// </summary>
    /// <param name="dataObject"> The <see cref="IDataObject"/> of the drag operation. </param>
    /// <param name="mode"> The specified <see cref="InsertMode"/>. </param>
    /// <returns> True if the data drop operation is possible. </returns>
    /// <see cref="DragDropEffects"/>
    bool CanLink(IDataObject dataObject, InsertMode mode);

    /// <summary>
    /// Handles the link of the dropped data.
    /// </summary>
    /// <param name="dataObject"> The <see cref="IDataObject"/> of the drag operation. </param>
    /// <param name="mode"> The specified <see cref="InsertMode"/>. </param>
    /// <returns> True if the drop operation was valid and the linking was successfully done. </returns>
    /// <remarks> The linking should be done by a <see cref="CommandStep"/> object. </remarks>
    /// <see cref="BelneVel.CoreUtil.Command.CommandStep"/>
    bool Link(IDataObject dataObject, InsertMode mode);
  }
}
