// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
namespace TelveVo.Licensor
{
    public partial interface ILicensingService
    {
        /// <summary>The licensed configuration of the installation (its main product and their features).</summary>
        VirtualConfiguration VirtualConfiguration { get; }

        /// <summary>The licence of the main product for the feature; null when it is not licensed.</summary>
        ILicenseHandle GetMainLicense(string featureName, string version);
    }
}
