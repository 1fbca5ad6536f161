/*
 * Selects a path segment creator, runs it, and tags every returned segment with the resulting
 * invalid flag. CreateViewPartData picks the RCS single-motion creator or the spline creator from
 * useRcs. If the chosen one is null, it falls back to CreateFromPath, which uses the default
 * creator. HasInvalidResult is reset on each call and then copied from whichever creator ran.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class DefaultPathSegmentCreatorHandler : IPathSegmentCreatorHandler
    {
        /// <summary>
        /// Protected setters let subclasses replace these creators. Setting the chosen spline
        /// creator to null makes CreateViewPartData use the default creator.
        /// </summary>
        public IPathSegmentCreator DefaultPathSegmentCreator { get; protected set; } = new DefaultPathSegmentCreator();
        public IPathSegmentCreator RcsSplineBlockPathSegmentCreator { get; protected set; } = new RcsSplineBlockPathSegmentCreator();
        public IPathSegmentCreator RcsSplineSingleMotionPathSegmentCreator { get; protected set; } = new RcsSingleMotionPathSegmentCreator();
        public IPathSegmentCreator SplinePathSegmentCreator { get; protected set; } = new SplinePathSegmentCreator();

        public bool HasInvalidResult { get; private set; }

        public IList<IViewPartData> CreateViewPartData(IList<IPosition> positions, MotionKind motionKind, bool useRcs)
        {
            HasInvalidResult = false;
            IPathSegmentCreator pathSegmentCreator = useRcs ? RcsSplineSingleMotionPathSegmentCreator : SplinePathSegmentCreator;
            if (pathSegmentCreator != null)
            {
                IList<IViewPartData> resultSegments = pathSegmentCreator.CreateFromPath(positions);
                HasInvalidResult = pathSegmentCreator.HasInvalidResult;

                foreach (var r in resultSegments)
                {
                    // Every segment from one call gets the same value, HasInvalidResult, under the
                    // PropertyNameIsValid name.
                    r.Properties.SetOrAddProperty(ViewSegment.PropertyNameIsValid, HasInvalidResult);
                }
                return resultSegments;
            }
            return CreateFromPath(positions);
        }
        public IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            HasInvalidResult = false;
            IList<IViewPartData> resultSegments = DefaultPathSegmentCreator.CreateFromPath(path);
            HasInvalidResult = DefaultPathSegmentCreator.HasInvalidResult;
            foreach (var r in resultSegments)
            {
                r.Properties.SetOrAddProperty(ViewSegment.PropertyNameIsValid, HasInvalidResult);
            }

            return resultSegments;
        }
    }
}
