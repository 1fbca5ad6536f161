// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Linq;

namespace TelveVo.Create3D
{
    public partial class AppLoader
    {
        /// <summary>The part exported under the contract of <paramref name="serviceType"/>; null when none is.</summary>
        public object GetComponentInstance(Type serviceType)
        {
            return this.container.GetExports(serviceType, null, null).FirstOrDefault()?.Value;
        }
    }
}
