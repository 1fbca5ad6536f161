// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a node takes its material: from its parent, its own (override) or a custom one.</summary>
    public enum MaterialInheritance
    {
        Inherit,
        Override,
        Custom,
    }
}
