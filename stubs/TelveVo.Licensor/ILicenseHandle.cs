// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System;

namespace TelveVo.Licensor
{
    /// <summary>A held licence; disposing it releases the licence.</summary>
    public interface ILicenseHandle : IDisposable
    {
    }
}
