// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised by a collision detector when it detects a collision.</summary>
    public class CollisionDetectedEventArgs : EventArgs
    {
    }
}
