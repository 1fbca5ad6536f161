// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>The result handlers a snapper asks, in order.</summary>
    public interface ISnapResultHandlerContainer
    {
        IList<ISnapResultHandler> SnapResultHandlers { get; }
    }
}
