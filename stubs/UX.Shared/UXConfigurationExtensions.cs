// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's short forms of the site configuration calls.</summary>
    public static class UXConfigurationExtensions
    {
        /// <summary>Registers the site after the sites registered so far.</summary>
        public static void RegisterSite(this IUXConfiguration configuration, UXSiteSetup setup)
        {
            configuration.RegisterSite(setup, configuration.Sites?.Count ?? 0);
        }
    }
}
