// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>An object the user can lock against changes in the 3D world.</summary>
    public interface ILockableObject
    {
        event EventHandler IsLockedChanged;

        bool IsLocked { get; set; }
    }
}
