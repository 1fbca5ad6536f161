// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Whether a motion target's robot reaches the position.</summary>
    public enum PositionStatus
    {
        Valid,
        NotReachable,
    }
}
