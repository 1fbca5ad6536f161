// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    /// <summary>A product and the licence features it needs.</summary>
    public class ProductConfiguration
    {
        public List<ProductFeature> Features { get; } = new List<ProductFeature>();
    }
}
