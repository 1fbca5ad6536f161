// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRobotController
    {
        /// <summary>The active base in world coordinates (the host's second, cached accessor).</summary>
        Matrix CurrentBaseInWorld2 { get; }
    }
}
