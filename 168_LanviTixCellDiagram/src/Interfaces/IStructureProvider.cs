/*
 * Disposable source of child nodes for a given parent, raising StructureChanged to its listeners.
 */
using System;
using System.Collections.Generic;
using LanviTix.CellDiagram.Interfaces.Nodes;

namespace LanviTix.CellDiagram.Interfaces
{
    public interface IStructureProvider : IDisposable
    {
        event EventHandler StructureChanged;

        IEnumerable<INode> GetChildNodes(INode parentNode);
    }
}
