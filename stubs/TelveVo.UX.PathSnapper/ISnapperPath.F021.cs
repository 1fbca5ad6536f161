// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    public partial interface ISnapperPath : ISnapperPropertyContainer
    {
        /// <summary>Builds the filtered segments again from the original ones.</summary>
        void Restore();
    }
}
