// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>The host's snapper on edges, faces and frames of the geometry.</summary>
    public interface IPrimitiveSnapper : IPathSnapper
    {
        AppendMode AppendMode { get; set; }

        double StepSize { get; set; }

        bool IsFocusHighlightEnabled { get; set; }

        bool SnapOnEdges { get; set; }

        bool SnapOnFaces { get; set; }

        bool SnapOnFrames { get; set; }

        double AngleThreshold { get; set; }

        ISnapResultHandlerContainer ResultHandler { get; }
    }
}
