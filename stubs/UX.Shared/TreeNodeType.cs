// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Kind of a node in the host's model trees.</summary>
    public enum TreeNodeType
    {
        Component,
        Statement,
        Folder,
    }
}
