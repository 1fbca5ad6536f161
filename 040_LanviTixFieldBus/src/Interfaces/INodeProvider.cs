/*
 * Supplies a sequence of nodes.
 */
using System.Collections.Generic;

namespace LanviTix.FieldBus.Interfaces
{
    public interface INodeProvider
    {
        IEnumerable<INode> GetNodes();
    }
}
