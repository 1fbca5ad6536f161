// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>The motion targets the RRS controller runs as one trajectory.</summary>
    public class RrsTrajectory : IRrsTrajectory
    {
        public IList<object> Items { get; } = new List<object>();

        public string TeamSyncName { get; set; }

        public IList<RcsHandleValue> TeamSyncMemberHandles { get; } = new List<RcsHandleValue>();
    }
}
