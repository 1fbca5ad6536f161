// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A statement with a path of positions created from a schema.</summary>
    public partial interface IPathStatement : IPositionStatement
    {
        IList<IPositionFrame> SchemaPositions { get; }
    }
}
