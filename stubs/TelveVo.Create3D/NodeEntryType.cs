// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Whether a node list entry includes or excludes its node.</summary>
    public enum NodeEntryType
    {
        Include,
        Exclude,
        // Names of the collision detector's lists (147).
        Monitor = Include,
        NotMonitor = Exclude,
        // Names of the kLib collision detector (209).
        Keep = Include,
        Remove = Exclude,
        MemberNode = Include,
        // Names of the snapper's node lists (021).
        Included = Include,
        Excluded = Exclude,
    }
}
