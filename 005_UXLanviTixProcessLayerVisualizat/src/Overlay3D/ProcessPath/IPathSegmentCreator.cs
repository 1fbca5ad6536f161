/*
 * Turns a position path into view part data, and reports through HasInvalidResult whether the
 * result was flagged invalid.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IPathSegmentCreator
    {
        IList<IViewPartData> CreateFromPath(IList<IPosition> path);

        bool HasInvalidResult { get; }
    }
}
