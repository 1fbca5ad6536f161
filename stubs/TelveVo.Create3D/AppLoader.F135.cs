// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Linq;

namespace TelveVo.Create3D
{
    public partial class AppLoader
    {
        /// <summary>
        /// The part exported under the contract of <paramref name="serviceType"/> and the given contract name (the type's
        /// own contract when the name is null); null when none is.
        /// </summary>
        public object GetComponentInstance(Type serviceType, string contractName)
        {
            return contractName == null
                ? this.GetComponentInstance(serviceType)
                : this.container.GetExports(serviceType, null, contractName).FirstOrDefault()?.Value;
        }
    }
}
