// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    /// <summary>Without the host's licence setup there is no product key and no configured product.</summary>
    public static class LicensingHelper
    {
        public static ApplicationLicenseConfiguration ApplicationLicenseConfiguration { get; } = new ApplicationLicenseConfiguration();

        public static string ProductKeySavedInLauncher => null;

        public static IList<IProductKey> GetActiveProductKey(bool onlyValid) => new List<IProductKey>();
    }
}
