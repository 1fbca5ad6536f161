// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    public interface ILicenseStore
    {
        bool IsNetworkServerUsed { get; }

        IEnumerable<ILicenseInfo> GetAllLicenses(LicenseLocations locations);

        IEnumerable<ILicenseInfo> GetLicensesForFeature(LicenseLocations locations, string featureName, string featureVersion);

        IFeatureInfo GetInfoForFeature(LicenseLocations locations, string featureName, string featureVersion);
    }
}
