// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System;

namespace TelveVo.Licensor
{
    public interface ILicensor : IDisposable
    {
        ILicenseStore LicenseStore { get; }
    }
}
