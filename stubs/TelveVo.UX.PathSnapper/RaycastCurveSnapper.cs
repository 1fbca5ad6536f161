// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>The host's snapper that follows a curve by casting rays (the ray casting is the host's).</summary>
    public class RaycastCurveSnapper : PathSnapperBase, IRaycastCurveSnapper
    {
        public AppendMode AppendMode { get; set; }

        public double StepSize { get; set; }

        public double SearchDistance { get; set; }

        public bool AllowInnerEdge { get; set; }

        public bool AllowOuterEdge { get; set; }

        public double InnerEdgeDetectionTolerance { get; set; }

        public double OuterEdgeDetectionTolerance { get; set; }
    }
}
