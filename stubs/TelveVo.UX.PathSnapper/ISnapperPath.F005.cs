// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A snapper path carries properties (base, tool, speed ...) like its segments and positions.</summary>
    public partial interface ISnapperPath : ISnapperPropertyContainer
    {
    }
}
