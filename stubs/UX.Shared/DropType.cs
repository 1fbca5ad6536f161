// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Where a dragged node is dropped relative to the target node.</summary>
    public enum DropType
    {
        Before,
        Inside,
        After,
    }
}
