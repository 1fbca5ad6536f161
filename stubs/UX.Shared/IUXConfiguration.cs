// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's ribbon/site configuration.</summary>
    public interface IUXConfiguration
    {
        List<UXSiteConfigElement> Sites { get; }

        void RegisterSite(UXSiteSetup setup, int index);
    }
}
