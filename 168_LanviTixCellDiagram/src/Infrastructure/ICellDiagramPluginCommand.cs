using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Infrastructure
{
    /// <summary>
    /// Host command that opens the cell diagram panel.
    /// </summary>
    public interface ICellDiagramPluginCommand : IActionItem
    {
    }
}
