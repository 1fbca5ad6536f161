/*
 * Supplies context menu commands for a node; NodeBase.Actions merges the results of every
 * registered provider.
 */
using System.Collections.Generic;
using LanviTix.CellDiagram.Interfaces.Nodes;

namespace LanviTix.CellDiagram.Interfaces
{
    public interface IContextMenuProvider
    {
        IEnumerable<IContextMenuCommand> GetContextMenuCommands(INode node);
    }
}
