// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A program editor shown inside the host's program editor pane.</summary>
    public interface IProgramEditorChild
    {
        IDockableScreen ParentViewModel { get; set; }
    }
}
