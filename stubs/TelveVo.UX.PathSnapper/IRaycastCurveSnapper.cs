// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>The host's snapper that follows a curve of the geometry by casting rays.</summary>
    public interface IRaycastCurveSnapper : IPathSnapper
    {
        AppendMode AppendMode { get; set; }

        double StepSize { get; set; }

        double SearchDistance { get; set; }

        bool AllowInnerEdge { get; set; }

        bool AllowOuterEdge { get; set; }

        double InnerEdgeDetectionTolerance { get; set; }

        double OuterEdgeDetectionTolerance { get; set; }
    }
}
