// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's newer name of the visibility argument (show).</summary>
    public static class DockAwareWindowManagerExtensions
    {
        public static void SetScreenVisibility(this IDockAwareWindowManager windowManager, IDockableScreen screen, bool show)
            => windowManager.SetScreenVisibility(screen, visibility: show);
    }
}
