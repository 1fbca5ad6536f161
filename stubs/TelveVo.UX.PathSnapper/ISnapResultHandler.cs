// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>Turns a snap result into snapper positions.</summary>
    public interface ISnapResultHandler
    {
        bool IsEnabled { get; set; }

        IList<ISnapperPosition> GetSnapperPositions(SnapResult snapResult);
    }
}
