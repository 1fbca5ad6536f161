/*
 * Context menu command with a default flag and a sort order.
 */
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Interfaces
{
    public interface IContextMenuCommand : IActionItem
    {
        bool IsDefault { get; }

        uint Order { get; }
    }
}
