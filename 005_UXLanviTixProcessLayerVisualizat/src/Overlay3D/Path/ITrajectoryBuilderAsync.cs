/*
 * Builds trajectory view parts for one path view segment as a Task, taking a CancellationToken so
 * the work can be cancelled.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public interface ITrajectoryBuilderAsync
    {
        Task<IList<ITrajectoryViewPartData>> CreateTrajectoryAsync(IPathViewSegment pathViewSegment, CancellationToken cancellationToken);
    }
}
