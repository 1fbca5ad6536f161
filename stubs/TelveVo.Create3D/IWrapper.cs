// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>An object wrapping a host object; invalid once the wrapped object is gone.</summary>
    public partial interface IWrapper : IDisposable
    {
        bool IsValid { get; }

        event EventHandler ObjectInvalidated;

        /// <summary>The host object's handle; it identifies the object while it is valid.</summary>
        IntPtr Pointer { get; }
    }
}
