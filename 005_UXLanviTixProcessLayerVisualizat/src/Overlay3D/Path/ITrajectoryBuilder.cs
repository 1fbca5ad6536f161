/*
 * Adds a synchronous CreateTrajectory to the asynchronous contract, building trajectory view parts
 * for one segment.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;

    public interface ITrajectoryBuilder : ITrajectoryBuilderAsync
    {
        IList<ITrajectoryViewPartData> CreateTrajectory(IPathViewSegment pathViewSegment);
    }
}
