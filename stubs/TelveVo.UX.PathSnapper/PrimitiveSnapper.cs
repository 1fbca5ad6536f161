// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>The host's snapper on edges, faces and frames (the mouse picking is the host's).</summary>
    public class PrimitiveSnapper : PathSnapperBase, IPrimitiveSnapper, ISnapResultHandlerContainer
    {
        public AppendMode AppendMode { get; set; }

        public double StepSize { get; set; }

        public bool IsFocusHighlightEnabled { get; set; }

        public bool SnapOnEdges { get; set; } = true;

        public bool SnapOnFaces { get; set; }

        public bool SnapOnFrames { get; set; }

        public double AngleThreshold { get; set; }

        public ISnapResultHandlerContainer ResultHandler => this;

        public IList<ISnapResultHandler> SnapResultHandlers { get; } = new List<ISnapResultHandler>();
    }
}
