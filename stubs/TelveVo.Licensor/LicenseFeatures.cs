// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
namespace TelveVo.Licensor
{
    public static partial class LicenseFeatures
    {
        public enum Features
        {
            None,
            RoboticsPack
        }
    }
}
