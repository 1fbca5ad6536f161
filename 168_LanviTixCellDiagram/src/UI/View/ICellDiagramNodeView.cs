/*
 * View of one tree row for a node, exposing its tree parent and children, automation id,
 * mouse-over state and the visibility, lock and remove toggle buttons, plus calls to refresh its
 * view model and render.
 */
using System.Collections.Generic;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.CellDiagram.UI.ViewModel.ToggleButton;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.UI.View
{
    public interface ICellDiagramNodeView
    {
        IList<TreeNodeEx> Children { get; }

        string AutomationId { get; }

        bool IsMouseOver { get; }

        IToggleButton LockIconButton { get; }

        INode Node { get; }

        TreeNodeEx Parent { get; }

        IToggleButton RemoveIconButton { get; }

        IToggleButton VisibleIconButton { get; }

        void UpdateViewModel();

        void WindowRender();
    }
}
