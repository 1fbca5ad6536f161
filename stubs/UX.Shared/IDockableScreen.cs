// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A screen the host shows in a dockable pane.</summary>
    public partial interface IDockableScreen
    {
        string PanelId { get; }
        bool IsVisible { get; set; }
    }
}
