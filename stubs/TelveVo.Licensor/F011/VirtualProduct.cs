// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    /// <summary>A licensed product and the features its licence holds.</summary>
    public class VirtualProduct
    {
        public ISet<ProductFeature> Features { get; } = new HashSet<ProductFeature>();
    }
}
