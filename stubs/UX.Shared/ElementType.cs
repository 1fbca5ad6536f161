// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Kind of an element of the host's component editor layout.</summary>
    public enum ElementType
    {
        Element,
        Column,
        Tab,
    }
}
