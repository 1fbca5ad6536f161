/*
 * Routes a path by its first position. If that position carries snapper properties, the classic
 * creator builds arc and line segments and its HasInvalidResult is copied. Otherwise the whole
 * path becomes one segment in the Path color.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class DefaultPathSegmentCreator : IPathSegmentCreator
    {
        public IPathSegmentCreator ClassicPathSegmentCreator { get; protected set; } = new ClassicPathSegmentCreator();

        public bool HasInvalidResult { get; private set; }

        

        public IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            HasInvalidResult = false;
            if (path == null || path.Count == 0)
            {
                HasInvalidResult = true;
                return new List<IViewPartData>();
            }

            IList<IViewPartData> resultSegments = new List<IViewPartData>();

            // Only the first position is tested, so a mixed path is routed by that one point.
            if (path[0] is ISnapperPropertyContainer)
            {
                resultSegments = ClassicPathSegmentCreator.CreateFromPath(path);
                HasInvalidResult = ClassicPathSegmentCreator.HasInvalidResult;
            }
            else
            {
                // The segment holds the caller's list itself, not a new list.
                resultSegments.Add(new ViewSegment { Color = StandardColors.Path, Positions = path });
            }

            return resultSegments;
        }
    }
}
