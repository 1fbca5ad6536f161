/*
 * Handles WPF drag and drop on tree nodes: it builds the drag data, chooses drop effects and
 * performs drops.
 */
using System.Collections.Generic;
using System.Windows;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IDragDropHandler
    {
        void OnDrop(NodeViewModel node, DragEventArgs args);
        DragDropEffects OnDragOver(NodeViewModel node, DragEventArgs args);
        DataObject StartDrag(IList<NodeViewModel> selectedNodes);
    }
}
