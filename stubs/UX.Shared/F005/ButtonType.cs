// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>How the ribbon shows a menu tool.</summary>
    public enum ButtonType
    {
        MenuTool,
        CustomContentMenuTool,
        // A plain ribbon button (209).
        Button
    }
}
