/*
 * Extends IPathSegmentCreator with creation from positions for a given MotionKind, passing the
 * useRcs flag through.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System.Collections.Generic;
    using global::LanviTix.ProgrammingCore.Statements;
    using TelveVo.Create3D;

    public interface IPathSegmentCreatorHandler : IPathSegmentCreator
    {
        IList<IViewPartData> CreateViewPartData(IList<IPosition> positions, MotionKind motionKind, bool useRcs);
    }
}
