// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    /// <summary>The main product and the add-on products the application asks licences for.</summary>
    public class ApplicationLicenseConfiguration
    {
        public ProductConfiguration MainProduct { get; } = new ProductConfiguration();

        public List<ProductConfiguration> AddOnProducts { get; } = new List<ProductConfiguration>();
    }
}
