// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The host's product information: one entry per product part.</summary>
    public class HostProductInformation
    {
        public IList<ProductInfoEntry> Pies { get; } = new List<ProductInfoEntry>();
    }
}
