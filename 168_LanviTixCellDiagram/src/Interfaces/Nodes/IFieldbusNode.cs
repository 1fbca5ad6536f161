/*
 * Tree node exposing a fieldbus component framework and its DTM proxy.
 */
using Syritia.Components;
using Syritia.Fdt.Container;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface IFieldbusNode : INode
    {
        ISyritiaComponentFramework ComponentFramework { get; }

        IDtmProxy DtmProxy { get; }
    }
}
