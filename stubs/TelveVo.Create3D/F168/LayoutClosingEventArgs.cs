// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised before the layout (the cell) is closed.</summary>
    public class LayoutClosingEventArgs : EventArgs
    {
    }
}
