// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>
    /// The host's snapping action: runs a snapper on the scene's nodes and, when finished without
    /// cancelling, hands the filtered path to the pipeline's creator. The host's two snappers are shared.
    /// </summary>
    public class PathSnapperAction
    {
        public static IPrimitiveSnapper PrimitiveSnapper { get; } = new PrimitiveSnapper();

        public static IRaycastCurveSnapper RaycastSnapper { get; } = new RaycastCurveSnapper();

        public IPathSnapper Snapper { get; private set; } = RaycastSnapper;

        public bool IsContinuous { get; set; }

        public bool IsSnappingEnabled { get; set; } = true;

        public IList<NodeListEntry> NodeList { get; private set; } = new List<NodeListEntry>();

        public void SetSnapper(IPathSnapper snapper)
        {
            this.Snapper = snapper;
        }

        public void SetNodeList(IEnumerable<NodeListEntry> nodeList)
        {
            this.NodeList = nodeList?.ToList() ?? new List<NodeListEntry>();
        }

        /// <summary>Starts snapping: the pipeline runs once on the current path (the host then runs it on each mouse move).</summary>
        public void Execute()
        {
            this.Snapper?.Pipeline?.Execute(this.Snapper.Path, this.Snapper.SnapperFocus);
        }

        /// <summary>Ends snapping; unless cancelled, the pipeline's creator makes the program from the filtered path.</summary>
        public void Finish(bool cancelled)
        {
            if (!cancelled && this.Snapper?.Pipeline?.Creator != null)
            {
                this.Snapper.Pipeline.Creator.CreatePath(this.Snapper.Path);
            }
        }
    }
}
