// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace TelveVo.Create3D
{
    /// <summary>The host's product information here: the host's assemblies (TelveVo.*) loaded in this process.</summary>
    internal class HostProductInfoProvider : IHostProductInfoProvider
    {
        public HostProductInformation GetProductInformation()
        {
            var information = new HostProductInformation();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetName().Name.StartsWith("TelveVo.", StringComparison.Ordinal))
                .OrderBy(a => a.GetName().Name, StringComparer.Ordinal))
            {
                string location = assembly.Location;
                information.Pies.Add(new ProductDetailInfoEntry
                {
                    Name = assembly.GetName().Name,
                    ProductVersion = string.IsNullOrEmpty(location) ? null : FileVersionInfo.GetVersionInfo(location).ProductVersion,
                    AssemblyVersion = assembly.GetName().Version?.ToString(),
                });
            }

            return information;
        }
    }
}
