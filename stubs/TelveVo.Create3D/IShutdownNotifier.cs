// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Tells plug-ins that the host is about to shut down.</summary>
    public interface IShutdownNotifier
    {
        event EventHandler IsAboutToShutdown;
    }
}
