// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a property container changed.</summary>
    public enum PropertyContainerChangeType
    {
        Added,
        Removed,
        Renamed,
        PropertyAdded = Added,
        PropertyRemoved = Removed
    }
}
