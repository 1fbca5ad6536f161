/*
 * Routes WPF key-down events for a single tree node or for a multi-node selection.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IKeyboardHandler
    {
        bool OnKeyDown(NodeViewModel node, KeyEventArgs args);
        bool OnKeyDown(IList<NodeViewModel> selectedNodes, KeyEventArgs args);
    }
}
