// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Licensor
{
    public partial interface ILicensingService
    {
        FeatureAvailability GetFeatureAvailability(string featureName, string version);

        LicensingServiceFeature GetMainFeatureForVirtualFeature(string virtualFeatureName, string version);

        ILicenseHandle GetAddOnLicense(string featureName, string version, object owner);

        void UpdateAddonActiveStatus(List<ProductFeature> features, bool isActive);
    }
}
