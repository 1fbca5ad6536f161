// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>What a pick in the 3D view may hit.</summary>
    [Flags]
    public enum SelectionTypes
    {
        None = 0,
        Component = 1,
        Shape = 2,
        Position = 4,
        Node = 8,
        Model = 16,
    }
}
