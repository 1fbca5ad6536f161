// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's path smoothing action (021's smoothing panel sets it up and applies it).</summary>
    public interface IPathSmoothAction
    {
        IStatementScope TargetFolder { get; set; }

        IRobotTcpManipulationTarget TargetTcp { get; set; }

        int LockAxis { get; set; }

        bool InterpolateEuclidian { get; set; }

        bool InterpolateTravelClosest { get; set; }

        bool InterpolateTravel { get; set; }

        bool InterpolateInWorldSpace { get; set; }

        bool InterpolateExternalAxes { get; set; }

        bool InterpolateOrientation { get; set; }

        int ReferencePointCount { get; }

        bool ApplyPathSmoothing();
    }
}
