// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static partial class WpfApplication
    {
        /// <summary>The splash screen while the host starts; null here, where the host shows none.</summary>
        public static ISplashScreen SplashScreen { get; set; }
    }
}
